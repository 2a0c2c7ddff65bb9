/*
 * Trimmed contact view with first name, last name and email only, and no id.
 */
namespace ContractManager.Contract.Models
{
    public class ContactSummaryModel
    {
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Email { get; set; }
    }
}
