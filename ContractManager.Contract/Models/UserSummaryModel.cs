/*
 * Lighter user view with id, write flag, contact, user type, role string and a
 * password-change-required flag. Here AuthToken is a nullable Guid, unlike the string token in
 * UserModel.
 */
using ContractManager.Contract.Common;
using System;

namespace ContractManager.Contract.Models
{
    public class UserSummaryModel : GenericIdModel<int>
    {
        public bool HasWritePermission { get; set; }
        public ContactModel Contact { get; set; }
        public Guid? AuthToken { get; set; }
        public bool PasswordChangeRequiredOnNextLogin { get; set; }
        public UserTypeModel UserType { get; set; }
        public string Role { get; set; }

    }
}
