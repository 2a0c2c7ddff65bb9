/*
 * Exports a program financial report for the given filter into a memory stream.
 */
using ContractManager.Contract.QueryFilters;
using System.IO;

namespace ContractManager.Contract.Exporters
{
    public interface IProgramFinancialReportExporter
    {
        MemoryStream Export(ProgramFinancialReportQueryFilter filter);
    }
}
