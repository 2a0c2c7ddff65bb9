/*
 * Role a user can hold on a program through ProgramOwner rows. Get looks one up by id.
 */
using ContractManager.Entities.Common;
using System.Collections.Generic;
using System.Linq;

namespace ContractManager.Entities
{
    using System.Collections.Generic;

    public class ProgramRole
    {
        public static ProgramRole Get(int id)
        {
            // No IsActive filter, so inactive roles are returned as well. Gives null when the id
            // is absent.
            return Context.Instance.Container.ProgramRoles.SingleOrDefault(c => c.Id == id);
        }
        public ProgramRole()
        {
            this.ProgramOwners = new HashSet<ProgramOwner>();
        }
    
        public int Id { get; set; }
        public string Name { get; set; }
        public bool IsActive { get; set; }
    
        public virtual ICollection<ProgramOwner> ProgramOwners { get; set; }
    }
}
