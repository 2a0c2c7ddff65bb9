/*
 * Paged order modification query by program id, with OrderIds held as a single string rather than
 * a list.
 */
using ContractManager.Contract.Common;

namespace ContractManager.Contract.QueryFilters
{
    public class OrderModificationQueryFilter : PageQueryFiterBase
    {
        public int ProgramId { get; set; }

        public string OrderIds { get; set; }
    }
}
