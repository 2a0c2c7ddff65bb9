 /*
  * Paged document query scoped to a single folder id.
  */
 using ContractManager.Contract.Common;

namespace ContractManager.Contract.QueryFilters
{
    public class DocumentQueryFilter : PageQueryFiterBase
    {
        public int FolderId { get; set; }
    }
}
