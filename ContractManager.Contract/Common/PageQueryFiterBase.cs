/*
 * Paging defaults for queries: ten rows per page, page number 1, and server paging switched on.
 */
namespace ContractManager.Contract.Common
{
    public class PageQueryFiterBase
    {
        public int PageSize { get; set; } = 10;
        public int PageNo { get; set; } = 1;
        public bool ServerPaging { get; set; } = true;
    }
}
