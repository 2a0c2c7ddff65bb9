/*
 * Attaches a regulation lookup to a program referenced by id, with free-text notes.
 */
using ContractManager.Contract.Common;

namespace ContractManager.Contract.Models
{
    public class ProgramProcurementRegulationModel : GenericIdModel<int>
    {
        public RegulationModel Regulation { get; set; }
        public GenericIdModel<int> Program { get; set; }
        public string Notes { get; set; }
    }
}
