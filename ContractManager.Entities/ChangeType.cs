/*
 * Lookup entity for types of change. It is referenced from order modifications and from contract
 * mods through three separate ContractMod collections, and offers a static fetch by id.
 */
using System.Collections.Generic;
using System.Linq;
using ContractManager.Entities.Common;

namespace ContractManager.Entities
{
    public partial class ChangeType
    {
        public ChangeType()
        {
            OrderModifications = new HashSet<OrderModification>();
            ContractMods = new HashSet<ContractMod>();
            // ContractMods, ContractMods1 and ContractMods2 are distinct relationships, and each
            // gets its own empty set so none of them is null on a new instance.
            ContractMods1 = new HashSet<ContractMod>();
            ContractMods2 = new HashSet<ContractMod>();
        }

        public int Id { get; set; }
        public string Name { get; set; }
        public bool IsActive { get; set; }
        public string TreePosition { get; set; }

        public virtual ICollection<OrderModification> OrderModifications { get; set; }
        public virtual ICollection<ContractMod> ContractMods { get; set; }
        public virtual ICollection<ContractMod> ContractMods1 { get; set; }
        public virtual ICollection<ContractMod> ContractMods2 { get; set; }

        public static ChangeType Get(int id)
        {
            // Returns null when nothing has this id; SingleOrDefault throws if several rows do.
            return Context.Instance.Container.ChangeTypes.SingleOrDefault(c => c.Id == id);
        }
    }
}
