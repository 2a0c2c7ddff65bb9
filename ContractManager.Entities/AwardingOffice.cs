/*
 * Lookup entity for awarding offices, linked to their programs, with a static fetch by name that
 * only looks at active rows.
 */
using System.Collections.Generic;
using System.Linq;
using ContractManager.Entities.Common;

namespace ContractManager.Entities
{
    public partial class AwardingOffice
    {
        public AwardingOffice()
        {
            Programs = new HashSet<Program>();
        }

        public int Id { get; set; }
        public string Name { get; set; }
        public bool IsActive { get; set; }

        public virtual ICollection<Program> Programs { get; set; }

        public static AwardingOffice Get(string name)
        {
            // The name is matched without regard to case by lowering both sides, and inactive rows
            // are skipped. It returns null on no match and throws if two active names collide
            // ignoring case.
            return Context.Instance.Container.AwardingOffices.SingleOrDefault(i => i.IsActive && i.Name.ToLower().Equals(name.ToLower()));
        }
    }
}
