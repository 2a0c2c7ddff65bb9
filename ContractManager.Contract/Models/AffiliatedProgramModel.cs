/*
 * Links one program, referenced by id only, to another program's summary under a named affiliation
 * type.
 */
using ContractManager.Contract.Common;

namespace ContractManager.Contract.Models
{
    public class AffiliatedProgramModel : GenericIdModel<int>
    {
        public GenericIdModel<int> Program { get; set; }
        public ProgramSummaryModel AffiliatedProgram { get; set; }
        public AffiliationTypeModel AffiliationType { get; set; }
    }
}
