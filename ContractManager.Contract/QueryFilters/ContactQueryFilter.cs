/*
 * Paged contact query by name and type text, with an IsList flag.
 */
using ContractManager.Contract.Common;

namespace ContractManager.Contract.QueryFilters
{
    public class ContactQueryFilter : PageQueryFiterBase
    {
        public string Name { get; set; }
        public bool IsList { get; set; }
        public string Type { get; set; }
    }
}
