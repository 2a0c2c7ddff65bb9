/*
 * Paged query over performance places by a name string.
 */
using ContractManager.Contract.Common;

namespace ContractManager.Contract.QueryFilters
{
    public class PerformanacePlaceQueryFilter : PageQueryFiterBase
    {
        public string Name { get; set; }
    }
}
