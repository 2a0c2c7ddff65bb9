/*
 * Role lookup tied to programs, with a static Get by id.
 */
using ContractManager.Entities.Common;
using System.Collections.Generic;
using System.Linq;

namespace ContractManager.Entities
{
    using System.Collections.Generic;

    public class Role
    {
        public static Role Get(int id)
        {
            // Ignores IsActive. SingleOrDefault gives null when no row has this id.
            return Context.Instance.Container.Roles.SingleOrDefault(c => c.Id == id);
        }
        public Role()
        {
            this.Programs = new HashSet<Program>();
        }

        public int Id { get; set; }
        public string Name { get; set; }
        public bool IsActive { get; set; }
        public string TreePosition { get; set; }

        public virtual ICollection<Program> Programs { get; set; }
    }
}
