/*
 * Declares three program reports: a paged financial report, a detailed report for one program id
 * returned as a ProgramPdfModel, and a paged aggregate of program models. Each paged report takes
 * its own query filter type.
 */
using ContractManager.Contract.Common;
using ContractManager.Contract.Models;
using ContractManager.Contract.Models.Program;
using ContractManager.Contract.QueryFilters;

namespace ContractManager.Contract.Services
{
    public interface IProgramReportService
    {
        Page<ProgramFinancialReportModel> FinancialReport(ProgramFinancialReportQueryFilter filter);

        ProgramPdfModel DetailedReport(int id);

        Page<ProgramModel> Aggregate(ProgramAggregateReportQueryFilter filter);
    }
}
