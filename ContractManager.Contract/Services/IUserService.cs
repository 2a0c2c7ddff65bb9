/*
 * Covers user accounts. Login and password reset both return a user summary, and a single user can
 * be looked up by user name or by numeric id. Logout takes no arguments yet returns an id model.
 * Users can also be paged, created, updated or deleted.
 */
using ContractManager.Contract.Common;
using ContractManager.Contract.Models;
using ContractManager.Contract.QueryFilters;

namespace ContractManager.Contract.Services
{
    public interface IUserService
    {
        UserSummaryModel Login(UserLoginModel model);

        UserSummaryModel Get(string userName);

        Page<UserModel> Get(UserQueryFilter filter);

        UserSummaryModel ResetPassword(PasswordChangeModel model);

        UserModel Get(int id);

        UserModel Create(UserModel model);

        UserModel Update(int id, UserModel model);

        GenericIdModel<int> Logout();

        GenericIdModel<int> Delete(int id);
    }
}
