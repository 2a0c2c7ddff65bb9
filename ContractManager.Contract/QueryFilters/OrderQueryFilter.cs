/*
 * Paged order query for one program id.
 */
using ContractManager.Contract.Common;

namespace ContractManager.Contract.QueryFilters
{
    public class OrderQueryFilter:PageQueryFiterBase
    {
        public int ProgramId { get; set; }
    }
}
