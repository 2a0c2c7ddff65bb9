/*
 * Cage code lookup entry; it inherits only id, name and tree position.
 */
using ContractManager.Contract.Common;

namespace ContractManager.Contract.Models
{
    public class CageCodeModel : GenericIdAndNameModel<int>
    {
    }
}
