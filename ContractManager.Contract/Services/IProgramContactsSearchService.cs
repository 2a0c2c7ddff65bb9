/*
 * Runs name-based searches over several kinds of program contacts. Each search takes the same
 * generic name query filter and returns a page of generic id-and-name pairs, so any of them can
 * fill the same kind of picker or lookup result.
 */
using ContractManager.Contract.Common;
using ContractManager.Contract.QueryFilters;

namespace ContractManager.Contract.Services
{
    public interface IProgramContactsSearchService
    {
        Page<GenericIdAndNameModel<int>> PrimeContractors(GenericNameQueryFilter filter);

        Page<GenericIdAndNameModel<int>> AwardingOffices(GenericNameQueryFilter filter);

        Page<GenericIdAndNameModel<int>> AwardingAgencies(GenericNameQueryFilter filter);

        Page<GenericIdAndNameModel<int>> DepartmentOfRecordsCoordinatores(GenericNameQueryFilter filter);

        Page<GenericIdAndNameModel<int>> InventoriedBies(GenericNameQueryFilter filter);
    }
}
