/*
 * Lookup entity for countries, shared by any number of addresses, with a static fetch by id.
 */
using System.Collections.Generic;
using System.Linq;
using ContractManager.Entities.Common;

namespace ContractManager.Entities
{
    public partial class Country
    {
        public Country()
        {
            Addresses = new HashSet<Address>();
        }

        public int Id { get; set; }
        public string Name { get; set; }
        public int? OldId { get; set; }
        
        public virtual ICollection<Address> Addresses { get; set; }

        public static Country Get(int id)
        {
            // Matches on Id only, never on OldId, and returns null when no country has this id.
            return Context.Instance.Container.Countries.SingleOrDefault(c => c.Id == id);
        }
    }
}
