using ContractManager.Contract.Common;

namespace ContractManager.Utilities.Common
{
    /// <summary>
    /// A page as the Data of an ApiResult: the rows plus page number, page size, total pages and
    /// total records.
    /// </summary>
    public class PagedApiResult<T> : Page<T>
    {
        public static ApiResult<Page<T>> Success(Page<T> page)
        {
            return ApiResult<Page<T>>.Success(page);
        }
    }
}
