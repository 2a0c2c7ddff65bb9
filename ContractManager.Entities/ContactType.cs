/*
 * Models a contact category linked to program contacts, and fetches one by id from the shared
 * context container.
 */
using System.Collections.Generic;
using System.Linq;
using ContractManager.Entities.Common;

namespace ContractManager.Entities
{
    public class ContactType
    {
        public ContactType()
        {
            ProgramContacts = new HashSet<ProgramContact>();
        }

        public int Id { get; set; }
        public string Name { get; set; }

        public virtual ICollection<ProgramContact> ProgramContacts { get; set; }

        public static ContactType Get(int id)
        {
            // Null when no id matches; throws if several do.
            return Context.Instance.Container.ContactTypes.SingleOrDefault(c => c.Id == id);
        }
    }
}
