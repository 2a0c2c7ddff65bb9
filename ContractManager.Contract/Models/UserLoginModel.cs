/*
 * Login input holding a user name and a password string.
 */
namespace ContractManager.Contract.Models
{
    public class UserLoginModel
    {
        public string UserName { get; set; }
        public string Password { get; set; }
    }
}
