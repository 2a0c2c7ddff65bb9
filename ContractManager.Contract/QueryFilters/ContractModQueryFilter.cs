/*
 * Paged query for the contract modifications of one program id.
 */
using ContractManager.Contract.Common;

namespace ContractManager.Contract.QueryFilters
{
    public class ContractModQueryFilter: PageQueryFiterBase
    {
        public int ProgramId { get; set; }
    }
}
