/*
 * Paged folder query by program id and parent folder id; both are ints that default to zero.
 */
using ContractManager.Contract.Common;

namespace ContractManager.Contract.QueryFilters
{
    public class ProgramFolderQueryFilter : PageQueryFiterBase 
    {
        public int ProgramId { get; set; }
        public int ParentFolderId { get; set; }
    }
}
