/*
 * Order type lookup entry; it inherits only id, name and tree position.
 */
using ContractManager.Contract.Common;

namespace ContractManager.Contract.Models
{
    public class OrderTypeModel : GenericIdAndNameModel<int>
    {

    }
}
