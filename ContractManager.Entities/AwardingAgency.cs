/*
 * Lookup entity for awarding agencies, linked to their programs, with a static fetch by name that
 * only considers active rows.
 */
using System.Collections.Generic;
using System.Linq;
using ContractManager.Entities.Common;

namespace ContractManager.Entities
{
    public partial class AwardingAgency
    {
        public AwardingAgency()
        {
            Programs = new HashSet<Program>();
        }

        public int Id { get; set; }
        public string Name { get; set; }
        public bool IsActive { get; set; }

        public virtual ICollection<Program> Programs { get; set; }

        public static AwardingAgency Get(string name)
        {
            // Both sides are lowered before comparing, so Get("alpha") finds an active row named
            // "ALPHA". It returns null if no active row matches and throws if two active names
            // differ only in case.
            return Context.Instance.Container.AwardingAgencies.SingleOrDefault(i => i.IsActive && i.Name.ToLower().Equals(name.ToLower()));
        }
    }
}
