/*
 * A user account: id, user name, password and auth token strings, a write permission flag, an
 * optional last login time, the user type and a linked contact.
 */
using System;

namespace ContractManager.Contract.Models
{
    public class UserModel
    {
        public int Id { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public string AuthToken { get; set; }
        public bool HasWritePermission { get; set; }
        public DateTime? LastLogin { get; set; }
        public UserTypeModel UserType { get; set; }
        public ContactModel Contact { get; set; }
    }
}
