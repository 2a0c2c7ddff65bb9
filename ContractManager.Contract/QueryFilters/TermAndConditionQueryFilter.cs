/*
 * Paged terms and conditions query for one program id.
 */
using ContractManager.Contract.Common;

namespace ContractManager.Contract.QueryFilters
{
    public class TermAndConditionQueryFilter : PageQueryFiterBase
    {
        public int ProgramId { get; set; }
    }
}
