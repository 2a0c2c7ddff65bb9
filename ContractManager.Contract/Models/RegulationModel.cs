/*
 * Regulation lookup entry that adds a TextClass string to the id and name.
 */
using ContractManager.Contract.Common;

namespace ContractManager.Contract.Models
{
    public class RegulationModel:GenericIdAndNameModel<int>
    {
        public string TextClass { get; set; }
    }
}
