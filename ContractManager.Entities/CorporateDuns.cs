/*
 * Lookup entity for corporate DUNS entries, linked to the programs that use each one, with a
 * static fetch by id through the shared context.
 */
using System.Collections.Generic;
using System.Linq;
using ContractManager.Entities.Common;

namespace ContractManager.Entities
{
    public partial class CorporateDuns
    {
        public CorporateDuns()
        {
            Programs = new HashSet<Program>();
        }

        public int Id { get; set; }
        public string Name { get; set; }
        public bool IsActive { get; set; }
        public string TreePosition { get; set; }

        public virtual ICollection<Program> Programs { get; set; }

        public static CorporateDuns Get(int id)
        {
            // Returns null when nothing has this id, and throws if several rows share it.
            return Context.Instance.Container.CorporateDunses.SingleOrDefault(c => c.Id == id);
        }
    }
}
