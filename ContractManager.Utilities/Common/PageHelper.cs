using System.Collections.Generic;
using System.Linq;
using ContractManager.Contract.Common;

namespace ContractManager.Utilities.Common
{
    /// <summary>
    /// One page of an ordered query plus its totals. With ServerPaging off every row is returned
    /// as a single page.
    /// </summary>
    public class PageHelper<T>
    {
        public IList<T> Data { get; set; }
        public int TotalPage { get; set; }
        public int TotalRecords { get; set; }

        /// <summary>
        /// Skip and Take need an ordered query, so callers order it first. For example, 25
        /// records at a PageSize of 10 give a TotalPage of 3.
        /// </summary>
        public static PageHelper<T> ApplyPaging(IQueryable<T> query, PageQueryFiterBase filter)
        {
            var totalRecords = query.Count();
            if (!filter.ServerPaging)
            {
                return new PageHelper<T> { Data = query.ToList(), TotalPage = 1, TotalRecords = totalRecords };
            }

            return new PageHelper<T>
            {
                Data = query.Skip((filter.PageNo - 1) * filter.PageSize).Take(filter.PageSize).ToList(),
                TotalPage = (totalRecords + filter.PageSize - 1) / filter.PageSize,
                TotalRecords = totalRecords
            };
        }
    }

    public static class PageHelper
    {
        public static PageHelper<T> ApplyPaging<T>(this IQueryable<T> query, PageQueryFiterBase filter)
        {
            return PageHelper<T>.ApplyPaging(query, filter);
        }
    }
}
