/*
 * Plain data class for a postal address that points to an optional Country through Country_Id and
 * can be shared by any number of Contact records.
 */
using System.Collections.Generic;

namespace ContractManager.Entities
{
    public partial class Address
    {
        public Address()
        {
            // The set starts empty so contacts can be added to a new address without a null check.
            Contacts = new HashSet<Contact>();
        }

        public int Id { get; set; }
        public string City { get; set; }
        public string PostalCode { get; set; }
        public string State { get; set; }
        public string Street { get; set; }    
        public int? Country_Id { get; set; }

        public virtual Country Country { get; set; }
        public virtual ICollection<Contact> Contacts { get; set; }
    }
}
