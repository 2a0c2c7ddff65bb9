/*
 * Entity for a contact, holding audit dates and users, an optional address, and links to orders,
 * programs and users, with a static fetch by id. A contact's Company is itself typed Contact, so
 * companies and the people under them sit in the same set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ContractManager.Entities.Common;

namespace ContractManager.Entities
{
    public partial class Contact
    {
        public Contact()
        {
            // Every collection is created here so a new contact never exposes a null collection.
            // Orders, Orders1, Orders2 and Orders11 are four separate Order relationships and must
            // not be treated as one.
            Orders1 = new HashSet<Order>();
            Orders2 = new HashSet<Order>();
            Orders = new HashSet<Order>();
            Orders11 = new HashSet<Order>();
            CompanyContacts = new HashSet<Contact>();
            Programs = new HashSet<Program>();
            Users = new HashSet<User>();

            AccountManagerOrders = new HashSet<Order>();
            ContractingOfficerOrders = new HashSet<Order>();
        }

        public int Id { get; set; }
        public string FirstName { get; set; }
        public string Phone { get; set; }
        public string Email { get; set; }
        
        /// <summary>
        /// These are non-nullable dates, so on a new contact they hold DateTime.MinValue until a
        /// caller sets them.
        /// </summary>
        public DateTime DateModified { get; set; }
        public DateTime DateCreated { get; set; }
        /// <summary>
        /// Both ids are nullable, so a contact can exist with no recorded creator or last editor.
        /// </summary>
        public int? CreatedBy_Id { get; set; }
        public int? ModifiedBy_Id { get; set; }
        public bool IsEnabled { get; set; }
        public string Fax { get; set; }
        public string Category { get; set; }
        public string Name { get; set; }
        public string MiddleName { get; set; }
        /// <summary>
        /// Nullable, so a contact need not belong to a company.
        /// </summary>
        public int? Company_id { get; set; }
        public string NumberString { get; set; }
        public string SsOrTaxNumberString { get; set; }
        public string TypeId { get; set; }

        /// <summary>
        /// Nullable, so a contact may have no Address at all.
        /// </summary>
        public int? Address_Id { get; set; }

        public virtual User CreatedByUser { get; set; }
        public virtual User ModifiedByUser { get; set; }
        public virtual ICollection<Order> Orders1 { get; set; }
        public virtual ICollection<Order> Orders2 { get; set; }
        public virtual ICollection<Order> Orders { get; set; }
        public virtual ICollection<Order> Orders11 { get; set; }       
        public virtual ICollection<Contact> CompanyContacts { get; set; }
        public virtual Contact Company { get; set; }
        public virtual ICollection<Program> Programs { get; set; }
        public virtual ICollection<User> Users { get; set; }
        public virtual ICollection<Order> AccountManagerOrders { get; set; }
        public virtual ICollection<Order> ContractingOfficerOrders { get; set; }

        public virtual Address Address { get; set; }

        public static Contact Get(int id)
        {
            // Returns null for an unknown id, and throws if more than one row matches.
            return Context.Instance.Container.Contacts.SingleOrDefault(c => c.Id == id);
        }
    }
}
