/*
 * Paged program search by a name, a general search text, several contract and program number
 * strings, contract type and phase ids, and program ids held in one string. The two id fields are
 * plain ints, so an unset id reads 0.
 */
using ContractManager.Contract.Common;

namespace ContractManager.Contract.QueryFilters
{
    public class ProgramQueryFilter : PageQueryFiterBase
    {
        public string Name { get; set; }
        public string SearchText { get; set; }

        public string PrimeContractNumber { get; set; }

        public string SubContractNumber { get; set; }

        public string ProgramNumber { get; set; }

        public string LetterContractNumber { get; set; }

        public string RpfNumber { get; set; }

        public int ContractTypeId { get; set; }

        public int PhaseId { get; set; }

        public string ContractIdNumber { get; set; }
        public string ProgramIds { get; set; }
    }
}
