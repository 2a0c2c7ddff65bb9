/*
 * Paged query carrying only a name string to filter on.
 */
using ContractManager.Contract.Common;

namespace ContractManager.Contract.QueryFilters
{
    public  class GenericNameQueryFilter : PageQueryFiterBase
    {
        public string Name { get; set; }
    }
}
