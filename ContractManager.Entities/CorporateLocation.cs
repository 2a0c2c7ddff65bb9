/*
 * Lookup entity for corporate locations, linked to the programs held at each one, with a static
 * fetch by id through the shared context.
 */
using System.Collections.Generic;
using System.Linq;
using ContractManager.Entities.Common;

namespace ContractManager.Entities
{
    public partial class CorporateLocation
    {
        public CorporateLocation()
        {
            Programs = new HashSet<Program>();
        }

        public int Id { get; set; }
        public string Name { get; set; }
        public bool IsActive { get; set; }
        public string TreePosition { get; set; }

        public virtual ICollection<Program> Programs { get; set; }

        public static CorporateLocation Get(int id)
        {
            // Returns null for an unknown id; SingleOrDefault throws when more than one row
            // matches.
            return Context.Instance.Container.CorporateLocations.SingleOrDefault(c => c.Id == id);
        }
    }
}
