/*
 * Covers performance places through filtered paging, create, and update with the id passed apart
 * from the model. No single-id lookup is declared here. Delete returns an id-and-name pair rather
 * than a bare id.
 */
using ContractManager.Contract.Common;
using ContractManager.Contract.Models;
using ContractManager.Contract.QueryFilters;

namespace ContractManager.Contract.Services
{
    public interface IPerformancePlaceService
    {
        Page<PerformancePlaceModel> Get(PerformanacePlaceQueryFilter filter);

        PerformancePlaceModel Create(PerformancePlaceModel model);

        PerformancePlaceModel Update(int id, PerformancePlaceModel model);

        GenericIdAndNameModel<int> Delete(int id);
    }
}
