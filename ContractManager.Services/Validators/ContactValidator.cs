/*
 * Checks a contact's optional email and phone fields and collects one failure message for each
 * field that is present but badly formed; both fields are checked on every call.
 */
using ContractManager.Contract.Common;
using ContractManager.Contract.Models;
using ContractManager.Utilities.Common;
using System.Net.Mail;
using System.Text.RegularExpressions;

namespace ContractManager.Services.Validators
{
    public class ContactValidator : IValidator<ContactModel>
    {
        public IRuleResult Evaluate(ContactModel param, string operation)
        {
            ValidationResult result = new ValidationResult();
            if (!string.IsNullOrEmpty(param.Email) && !IsValidEmail(param.Email))
            {
                result.AddFailure("Email address is invalid");
            }
            // The number may start with an optional plus sign and an optional bracketed group, and
            // must end in a digit; for example "+1 (555) 123 4567" matches, but "555-" and a lone
            // "5" do not.
            Regex regex = new Regex(@"^\+?(\d[\d-. ]+)?(\([\d-. ]+\))?[\d-. ]+\d$");
            if(!string.IsNullOrEmpty(param.Phone) && !regex.IsMatch(param.Phone))
            {
                result.AddFailure(string.Format("Phone number is not valid for user {0} {1}", param.FirstName, param.LastName));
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
