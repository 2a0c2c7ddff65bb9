/*
 * Lookup entity for the kinds of change made, linked both to order modifications and to contract
 * mods, with a static fetch by id through the shared context.
 */
using System.Collections.Generic;
using System.Linq;
using ContractManager.Entities.Common;

namespace ContractManager.Entities
{
    public partial class ChangeMade
    {
        public ChangeMade()
        {
            // Both collections start empty, so either side of a new item can be filled before it
            // is saved.
            OrderModifications = new HashSet<OrderModification>();
            ContractMods = new HashSet<ContractMod>();
        }

        public int Id { get; set; }
        public string Name { get; set; }
        public bool IsActive { get; set; }
        public string TreePosition { get; set; }

        public virtual ICollection<OrderModification> OrderModifications { get; set; }
        public virtual ICollection<ContractMod> ContractMods { get; set; }

        public static ChangeMade Get(int id)
        {
            // Returns null for an unknown id, and throws on more than one match.
            return Context.Instance.Container.ChangeMades.SingleOrDefault(c => c.Id == id);
        }
    }
}
