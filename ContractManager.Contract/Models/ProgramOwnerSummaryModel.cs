/*
 * Id-only link between a program, a user and a program role, with no nested details.
 */
using ContractManager.Contract.Common;

namespace ContractManager.Contract.Models
{
    public class ProgramOwnerSummaryModel
    {
        public GenericIdModel<int> Program { get;set;}
        public GenericIdModel<int> User { get; set; }
        public GenericIdModel<int> ProgramRole { get; set; }
    }
}
