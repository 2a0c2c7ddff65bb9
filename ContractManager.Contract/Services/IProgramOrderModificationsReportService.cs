/*
 * Builds the program order modifications report model from the same filter type that is used to
 * page order modifications.
 */
using ContractManager.Contract.Models.Reports;
using ContractManager.Contract.QueryFilters;

namespace ContractManager.Contract.Services
{
    public interface IProgramOrderModificationsReportService
    {
        ProgramOrderModificationsReportModel Get(OrderModificationQueryFilter filter);
    }
}
