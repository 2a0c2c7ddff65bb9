using System.Collections.Generic;
using ContractManager.Contract.Common;

namespace ContractManager.Utilities.Common
{
    /// <summary>
    /// A Page of mapped models. With serverPaging off the rows are the whole result, so it is
    /// page 1 of 1 with a page size of its row count.
    /// </summary>
    public class MappedPage<T> : Page<T>
    {
        public MappedPage(IList<T> data, int pageSize, int pageNo, int totalPage, int totalRecords, bool serverPaging, IDictionary<string, object> stats = null)
        {
            Data = data;
            PageSize = serverPaging ? pageSize : data.Count;
            PageNo = serverPaging ? pageNo : 1;
            TotalPage = serverPaging ? totalPage : 1;
            TotalRecords = totalRecords;
            Stats = stats;
        }
    }
}
