/*
 * Paged user query by name, with an optional last-login window bounded by from and to dates, plus
 * an IsList flag.
 */
using ContractManager.Contract.Common;
using System;

namespace ContractManager.Contract.QueryFilters
{
    public class UserQueryFilter: PageQueryFiterBase
    {
        public string Name { get; set; }
        public DateTime? LastLoginTo { get; set; }
        public DateTime? LastLoginFrom { get; set; }
        public bool IsList { get; set; }
    }
}
