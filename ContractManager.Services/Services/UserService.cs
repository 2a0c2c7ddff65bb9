/*
 * Manages application users: password login and logout built on a per-user GUID token, password
 * change, lookup by name or id, a filtered paged listing, and create, update and soft delete.
 * Reads mostly go through the shared Context.Instance.Container. ResetPassword, Logout, Create,
 * Update and Delete write inside a ContractManagerTransactionalScope and commit with Save. The
 * injected mappers move data between User entities and UserModel objects, and the validator checks
 * a model under a create or update rule set before the scope opens. Create, Update and Delete
 * clear the cached user entry after their changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ContractManager.Contract.Common;
using ContractManager.Contract.Models;
using ContractManager.Contract.Services;
using ContractManager.Contract.QueryFilters;
using ContractManager.Entities.Common;
using ContractManager.Entities;
using ContractManager.Services.Common;
using ContractManager.Utilities.Common;
using ContractManager.Utilities.Exceptions;
using ContractManager.Utilities.Helpers;
using System.Web.Helpers;

namespace ContractManager.Services.Services
{
    public class UserService : IUserService
    {
        private readonly IEntityToModelMapper<User, UserModel> _mapper;
        private readonly IModelToEntityMapper<User, UserModel> _entityMapper;
        private readonly IValidator<UserModel> _validator;
        public UserService(IEntityToModelMapper<User, UserModel> mapper, IModelToEntityMapper<User, UserModel> entityMapper, IValidator<UserModel> validator)
        {
            _mapper = mapper;
            _entityMapper = entityMapper;
            _validator = validator;
        }

        /// <summary>
        /// Checks the user name and hashed password, then returns the user's summary with an auth
        /// token. An unknown name, an empty stored hash or a mismatched password each raise a
        /// RuleViolation.
        /// </summary>
        public UserSummaryModel Login(UserLoginModel model)
        {
            var user = User.Get(model.UserName);
            if (user == null) throw new RuleViolation("Wrong user name");
            if (string.IsNullOrEmpty(user.Password)) throw new RuleViolation("Wrong password");
            if (!Crypto.VerifyHashedPassword(user.Password, model.Password))
                throw new RuleViolation("Wrong password");
            // A token is only issued when none exists, so repeated logins return the same token
            // until Logout clears it.
            if (!user.Token.HasValue)
            {
                user.Token = Guid.NewGuid();
                Context.Instance.Container.SaveChanges();
            }
            // Contact.Name goes into LastName. The flags tell the client whether a password change
            // is due and whether the user type may write.
            return new UserSummaryModel
            {
                Contact = new ContactModel
                {
                    FirstName = user.Contact.FirstName,
                    LastName = user.Contact.Name
                },
                AuthToken = user.Token,
                PasswordChangeRequiredOnNextLogin = user.PasswordChangeRequiredOnNextLogin,
                HasWritePermission = user.UserType.HasWritePermission
            };
        }

        /// <summary>
        /// Changes the password of the user bound to the current context, not of one named in the
        /// model. The old password must match the stored hash, and an empty new password is refused
        /// first.
        /// </summary>
        public UserSummaryModel ResetPassword(PasswordChangeModel model)
        {
            using (var scope = new ContractManagerTransactionalScope(false))
            {
                var user = scope.Container.Users.SingleOrDefault(u => u.Id == Context.Instance.CurrentUser.Id);
                if (string.IsNullOrEmpty(model.NewPassword))
                    throw new RuleViolation("Password must not be empty");
                if (!Crypto.VerifyHashedPassword(user.Password, model.OldPassword))
                    throw new RuleViolation("Old password doesn't match");
                // Only the hash of the new password is stored, and the cleared flag is what the
                // returned summary reports.
                user.PasswordChangeRequiredOnNextLogin = false;
                user.Password = Crypto.HashPassword(model.NewPassword);
                scope.Save();
                return new UserSummaryModel
                {
                    Contact = new ContactModel
                    {
                        FirstName = user.Contact.FirstName,
                        LastName = user.Contact.Name
                    },
                    AuthToken = user.Token,
                    PasswordChangeRequiredOnNextLogin = user.PasswordChangeRequiredOnNextLogin,
                    HasWritePermission = user.UserType.HasWritePermission
                };
            }
        }

        /// <summary>
        /// Finds an active user by user name alone, with no password read, and issues a token if it
        /// has none. This summary leaves PasswordChangeRequiredOnNextLogin unset.
        /// </summary>
        public UserSummaryModel Get(string userName)
        {
            using (var db = new ContractManagerEntities())
            {
                // Both sides are lowered, so a different letter case still matches.
                // SingleOrDefault throws if two active users match.
                var user = db.Users.SingleOrDefault(u => u.UserName.ToLower().Equals(userName.ToLower()) && u.IsActive);
                if (user == null)
                    throw new RuleViolation("User not found in the system");
                if (!user.Token.HasValue)
                {
                    user.Token = Guid.NewGuid();
                    db.SaveChanges();
                }
                return new UserSummaryModel
                {
                    Contact = new ContactModel
                    {
                        FirstName = user.Contact.FirstName,
                        LastName = user.Contact.Name
                    },
                    AuthToken = user.Token,
                    HasWritePermission = user.UserType.HasWritePermission
                };
            }
        }
        /// <summary>
        /// Clearing the token makes the next Login issue a new GUID.
        /// </summary>
        public GenericIdModel<int> Logout()
        {
            using (var scope = new ContractManagerTransactionalScope(false))
            {
                var user = scope.Container.Users.SingleOrDefault(u => u.Id == Context.Instance.CurrentUser.Id);
                if (user == null) throw new RuleViolation("User not found");
                user.Token = null;
                scope.Save();

                return new GenericIdModel<int>() { Id = user.Id };
            }
        }

        /// <summary>
        /// Narrows active users by the filter, picks an ordering, pages the query and maps only
        /// that page's entities.
        /// </summary>
        public Page<UserModel> Get(UserQueryFilter filter)
        {
            IQueryable<User> query = Context.Instance.Container.Users.Where(u => u.IsActive);
            if (filter.Name != null)
            {
                // Matches the text anywhere in the family or first name, ignoring case.
                query = query.Where(e => e.Contact.Name.ToLower().Contains(filter.Name.ToLower()) || e.Contact.FirstName.ToLower().Contains(filter.Name.ToLower()));
            }
            if (filter.LastLoginFrom.HasValue)
            {
                // The filter object itself is changed to local midnight converted to UTC. The
                // query lambda reads this changed value when it runs.
                filter.LastLoginFrom = filter.LastLoginFrom.Value.Date.ToUniversalTime();
                query = query.Where(e => e.LastLogin >= filter.LastLoginFrom);
            }
            if (filter.LastLoginTo.HasValue)
            {
                // Widens the bound to 23:59:59 of its day before UTC conversion, so a To value of
                // 10:30 still includes logins later that day.
                filter.LastLoginTo = filter.LastLoginTo.Value.Date.AddHours(23).AddMinutes(59).AddSeconds(59).ToUniversalTime();
                query = query.Where(e => e.LastLogin <= filter.LastLoginTo);
            }
            // IsList sorts newest id first. Otherwise any login bound sorts by most recent login,
            // and with no bound users sort by first name.
            query = !filter.IsList
                ? (!filter.LastLoginFrom.HasValue && !filter.LastLoginTo.HasValue
                    ? query.OrderBy(e => e.Contact.FirstName)
                    : query.OrderByDescending(e => e.LastLogin))
                : query.OrderByDescending(e => e.Id);

            PageHelper<User> pagedResult = PageHelper<User>.ApplyPaging(query, filter);

            return new MappedPage<UserModel>(
                   _mapper.MapList(pagedResult.Data),
                   filter.PageSize,
                   filter.PageNo,
                   pagedResult.TotalPage,
                   pagedResult.TotalRecords,
                   filter.ServerPaging);
        }

        /// <summary>
        /// Matches by id whether or not the user is active.
        /// </summary>
        public UserModel Get(int id)
        {
            var user = Context.Instance.Container.Users.SingleOrDefault(u => u.Id == id);
            return _mapper.Map(user);
        }

        public UserModel Create(UserModel model)
        {
            ExceptionHelper.Validate(_validator.Evaluate(model, "create"));

            using (var scope = new ContractManagerTransactionalScope(false))
            {
                // A fresh Contact and Address let the mapper fill nested fields. The contact
                // starts enabled.
                var user = new User
                {
                    Contact = new Contact
                    {
                        Address = new Address(),
                        IsEnabled = true
                    }
                };
                user = _entityMapper.Map(user, model);
                // This is set after mapping, so the model cannot leave a new user inactive.
                user.IsActive = true;

                // default password comes from configuration, else a random one, if not provided
                var defaultPass = AppConfig.Get("User.DefaultPass") ?? Guid.NewGuid().ToString();
                // With no model password and no configured value, the hash is of a random GUID
                // string that this method never returns.
                user.Password = Crypto.HashPassword(!string.IsNullOrEmpty(model.Password) ? model.Password : defaultPass);
                user.PasswordChangeRequiredOnNextLogin = true;

                scope.Container.Users.Add(user);

                scope.Save();

                // The cache is cleared and the user logged only after Save succeeds.
                CacheManager.Remove("user");
                DbLogger.Log(user);
                return _mapper.Map(user);
            }
        }

        public UserModel Update(int id, UserModel model)
        {
            // The route id replaces any model id before the update rule set runs.
            model.Id = id;
            ExceptionHelper.Validate(_validator.Evaluate(model, "update"));

            using (var scope = new ContractManagerTransactionalScope(false))
            {
                var user = scope.Container.Users.SingleOrDefault(u => u.Id == id && u.IsActive);
                if (user == null) throw new RuleViolation("user not found");
                // A copy of the current values is taken before mapping, so DbLogger receives the
                // state from before the edit.
                var oldValueUser = scope.Container.Entry(user).CurrentValues.ToObject();
                user = _entityMapper.Map(user, model);

                scope.Save();
                CacheManager.Remove("user");
                DbLogger.Log(user, oldValueUser);
                return _mapper.Map(user);
            }
        }

        /// <summary>
        /// A soft delete: the user is marked inactive and its contact disabled, so active-only
        /// queries stop returning it.
        /// </summary>
        public GenericIdModel<int> Delete(int id)
        {
            using (var scope = new ContractManagerTransactionalScope(false))
            {
                var user = scope.Container.Users.SingleOrDefault(p => p.Id == id && p.IsActive);
                if (user == null) throw new RuleViolation("User not found");

                CacheManager.Remove("user");
                CacheManager.Remove("contact");
                user.IsActive = false;
                user.Contact.IsEnabled = false;
                scope.Save();
            }
            return new GenericIdModel<int>() { Id = id };
        }
    }
}
