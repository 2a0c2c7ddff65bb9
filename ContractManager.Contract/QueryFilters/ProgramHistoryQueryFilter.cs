/*
 * Paged history query for a single program id.
 */
using ContractManager.Contract.Common;

namespace ContractManager.Contract.QueryFilters
{
    public class ProgramHistoryQueryFilter : PageQueryFiterBase
    {
        public int ProgramId { get; set; }
    }
}
