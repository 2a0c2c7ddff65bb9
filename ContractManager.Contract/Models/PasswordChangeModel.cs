/*
 * Carries the old and new password strings for a password change.
 */
namespace ContractManager.Contract.Models
{
    public class PasswordChangeModel
    {
        public string OldPassword { get; set; }
        public string NewPassword { get; set; }
    }
}
