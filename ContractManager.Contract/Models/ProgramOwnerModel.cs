/*
 * Assigns a user to a program under a program role; the program itself is not held here.
 */
using ContractManager.Contract.Common;

namespace ContractManager.Contract.Models
{
    public class ProgramOwnerModel
    {
        public int Id { get; set; }
        public ProgramRoleModel Role { get; set; }
        public UserModel User { get; set; }
      
    }
}
