/*
 * Pages order models for the physical completed report, so its rows are ordinary orders selected
 * by the report filter.
 */
using ContractManager.Contract.Common;
using ContractManager.Contract.Models;
using ContractManager.Contract.QueryFilters;

namespace ContractManager.Contract.Services
{
    public interface IPhysicalCompletedReportService
    {
        Page<OrderModel> Get(PhysicalCompletedReportQueryFilter filter);
    }
}
