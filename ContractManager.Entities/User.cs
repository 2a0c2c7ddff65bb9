/*
 * Application user with login name, password, time zone, token and login data, linked to a
 * contact, a user type, and the records the user created or changed. Get(int) finds any user by
 * id, while Get(string) finds only an active user by name. Each user points to the users who
 * created and last changed it, so the type refers to itself.
 */
using ContractManager.Entities.Common;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ContractManager.Entities
{
    using System;
    using System.Collections.Generic;

    public class User
    {
        public static User Get(int id)
        {
            // No IsActive check, so deactivated users are returned too.
            return Context.Instance.Container.Users.SingleOrDefault(c => c.Id == id);
        }
        public static User Get(string userName)
        {
            // Ignores case in UserName and keeps only active users. SingleOrDefault throws if two
            // active users have names that differ only in case.
            return Context.Instance.Container.Users.SingleOrDefault(c => c.IsActive && c.UserName.ToLower().Equals(userName.ToLower()));
        }
        /// <summary>
        /// Starts all 17 collections as empty sets, so none is null on a new user.
        /// </summary>
        public User()
        {
            this.ContactsCreated = new HashSet<Contact>();
            this.ContactsModified = new HashSet<Contact>();
            this.ProgramsCreated = new HashSet<Program>();
            this.ProgramsModified = new HashSet<Program>();
            this.CreatedUsers = new HashSet<User>();
            this.ModifiedUsers = new HashSet<User>();
            this.ProgramOwners = new HashSet<ProgramOwner>();
            this.OrderModifications = new HashSet<OrderModification>();
            this.Orders = new HashSet<Order>();
            this.Orders1 = new HashSet<Order>();
            this.OrderModifications1 = new HashSet<OrderModification>();
            this.ProgramFolders = new HashSet<ProgramFolder>();
            this.ProgramFolders1 = new HashSet<ProgramFolder>();
            this.Documents = new HashSet<Document>();
            ProgramHistories = new HashSet<ProgramHistory>();
            ProgramHistories1 = new HashSet<ProgramHistory>();
            Logs = new HashSet<Log>();
        }
    
        public int Id { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public string TimeZoneId { get; set; }
        /// <summary>
        /// DateModified and DateCreated are non-nullable, so they hold DateTime.MinValue until set.
        /// </summary>
        public System.DateTime DateModified { get; set; }
        public System.DateTime DateCreated { get; set; }
        public Nullable<int> CreatedBy_Id { get; set; }
        public Nullable<int> ModifiedBy_Id { get; set; }
        public Nullable<System.Guid> Token { get; set; }
        public int UserType_Id { get; set; }
        public int Contact_Id { get; set; }
        /// <summary>
        /// False on a new instance, so Get(string) cannot find a new user by name until this is set
        /// to true.
        /// </summary>
        public bool IsActive { get; set; }
        public bool PasswordChangeRequiredOnNextLogin { get; set; }
        public Nullable<System.DateTime> LastLogin { get; set; }
    
        public virtual ICollection<Contact> ContactsCreated { get; set; }
        public virtual ICollection<Contact> ContactsModified { get; set; }
        public virtual ICollection<Program> ProgramsCreated { get; set; }
        public virtual ICollection<Program> ProgramsModified { get; set; }
        public virtual UserType UserType { get; set; }
        public virtual ICollection<User> CreatedUsers { get; set; }
        public virtual User CreatedBy { get; set; }
        public virtual ICollection<User> ModifiedUsers { get; set; }
        public virtual User ModifiedBy { get; set; }
        public virtual ICollection<ProgramOwner> ProgramOwners { get; set; }
        public virtual ICollection<OrderModification> OrderModifications { get; set; }
        /// <summary>
        /// Orders and Orders1, like the other numbered pairs here, are separate relations to the
        /// same type. The numbered names do not tell which is which.
        /// </summary>
        public virtual ICollection<Order> Orders { get; set; }
        public virtual ICollection<Order> Orders1 { get; set; }
        public virtual ICollection<OrderModification> OrderModifications1 { get; set; }
        public virtual ICollection<ProgramFolder> ProgramFolders { get; set; }
        public virtual ICollection<ProgramFolder> ProgramFolders1 { get; set; }
        public virtual ICollection<Document> Documents { get; set; }
        public virtual ICollection<ProgramHistory> ProgramHistories { get; set; }
        public virtual ICollection<ProgramHistory> ProgramHistories1 { get; set; }
        public virtual ICollection<Log> Logs { get; set; }
        public virtual Contact Contact { get; set; }
    }
}
