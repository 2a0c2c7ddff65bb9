/*
 * User type lookup entry that also carries a write permission flag.
 */
using ContractManager.Contract.Common;

namespace ContractManager.Contract.Models
{
    public class UserTypeModel : GenericIdAndNameModel<int>
    {
        public bool HasWritePermission { get; set; }
    }
}
