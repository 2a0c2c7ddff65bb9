/*
 * Lookup entity for the inventoried-by choices, linked to their programs, with a static fetch by
 * name over active rows only.
 */
using System.Collections.Generic;
using System.Linq;
using ContractManager.Entities.Common;

namespace ContractManager.Entities
{
    public partial class InventoriedBy
    {
        public InventoriedBy()
        {
            Programs = new HashSet<Program>();
        }

        public int Id { get; set; }
        public string Name { get; set; }
        public bool IsActive { get; set; }

        public virtual ICollection<Program> Programs { get; set; }

        public static InventoriedBy Get(string name)
        {
            // Case is ignored by lowering both sides, and inactive rows never match. It returns
            // null if nothing matches and throws if two active names differ only in case.
            return Context.Instance.Container.InventoriedBies.SingleOrDefault(i => i.IsActive && i.Name.ToLower().Equals(name.ToLower()));
        }
    }
}
