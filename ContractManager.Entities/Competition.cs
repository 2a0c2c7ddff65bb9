/*
 * Lookup entity for competition kinds, linked to the programs that use each one, with a static
 * fetch by id through the shared context.
 */
using System.Collections.Generic;
using System.Linq;
using ContractManager.Entities.Common;

namespace ContractManager.Entities
{
    public partial class Competition
    {
        public Competition()
        {
            Programs = new HashSet<Program>();
        }

        public int Id { get; set; }
        public string Name { get; set; }
        public bool IsActive { get; set; }
        public string TreePosition { get; set; }

        public virtual ICollection<Program> Programs { get; set; }

        public static Competition Get(int id)
        {
            // Returns null for an unknown id, and throws if more than one row matches.
            return Context.Instance.Container.Competitions.SingleOrDefault(c => c.Id == id);
        }
    }
}
