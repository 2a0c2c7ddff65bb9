/*
 * Checks a user before it is saved: contact details with a well-formed email are required, the
 * user name must be non-empty, and no other active user may hold that name.
 */
using ContractManager.Contract.Common;
using ContractManager.Contract.Models;
using ContractManager.Entities;
using ContractManager.Utilities.Common;
using System.Net.Mail;

namespace ContractManager.Services.Validators
{
    public class UserValidatior : IValidator<UserModel>
    {
        public IRuleResult Evaluate(UserModel param, string operation)
        {
            ValidationResult result = new ValidationResult();
            // Without a contact this is the only contact failure, because the email checks below
            // need a contact object.
            if(param.Contact == null)
            {
                result.AddFailure("Contact details are required");
            }
            if(param.Contact != null)
            {
                if (string.IsNullOrEmpty(param.Contact.Email))
                {
                    result.AddFailure("Email is required");
                }
                // An empty email reports only "required" and a non-empty one can report only
                // "invalid", so at most one email failure is added.
                if (!string.IsNullOrEmpty(param.Contact.Email) && !IsValidEmail(param.Contact.Email))
                {
                    result.AddFailure("Email address is invalid");
                }
            }
            
            if (string.IsNullOrEmpty(param.UserName))
            {
                result.AddFailure("User name is required");
            }
            // The lookup runs even for an empty name; a name held only by an inactive user, or by
            // this same user, passes.
            var user = User.Get(param.UserName);
            if(user != null && user.IsActive && user.Id != param.Id)
            {
                result.AddFailure("User name is already in use");
            }
            return result;
        }
        private bool IsValidEmail(string email)
        {
            try
            {
                var addr = new MailAddress(email);
                return addr.Address == email;
            }
            catch
            {
                return false;
            }
        }
    }
}
