/*
 * Lookup entity for contract types, linked to the programs of each type, with a static fetch by id
 * through the shared context.
 */
using System.Collections.Generic;
using System.Linq;
using ContractManager.Entities.Common;

namespace ContractManager.Entities
{
    public partial class ContractType
    {
        public ContractType()
        {
            Programs = new HashSet<Program>();
        }

        public int Id { get; set; }
        public string Name { get; set; }
        public bool IsActive { get; set; }
        public string TreePosition { get; set; }

        public virtual ICollection<Program> Programs { get; set; }

        public static ContractType Get(int id)
        {
            // Returns null for an unknown id; SingleOrDefault throws on more than one match.
            return Context.Instance.Container.ContractTypes.SingleOrDefault(c => c.Id == id);
        }
    }
}
