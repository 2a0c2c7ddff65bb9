/*
 * One page of query results: its page number and size, total pages and records, the rows
 * themselves, and a free-form keyed statistics bag.
 */
using System.Collections.Generic;

namespace ContractManager.Contract.Common
{
    public class Page<TModel>
    {
        public int PageNo { get; set; }
        public int PageSize { get; set; }
        public int TotalPage { get; set; }
        public int TotalRecords { get; set; }
        public IList<TModel> Data { get; set; }
        public IDictionary<string, object> Stats { get; set; }
    }
}
