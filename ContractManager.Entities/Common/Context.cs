/*
 * Holds per-thread request state: the signed-in user, the entities used to query and save data,
 * and a Unity container shared by all threads. SetContext or SetContextByUserId builds a new
 * Context, finds an active user through its Container, stamps LastLogin and saves, maps the user
 * to a UserSummaryModel, and Install makes it the thread's Instance. Instance is thread-local, and
 * assigning a different context disposes the one it replaces. SetDepandnacyResolver must run
 * before Get, since Get resolves through the static container it sets.
 */
using System.Collections.Generic;
using System.Threading;
using ContractManager.Contract.Models;
using ContractManager.Utilities.Helpers;
using Unity;
using System;
using System.Linq;


namespace ContractManager.Entities.Common
{
    public class Context
    {
        #region "Entity Container"

        /// <summary>
        /// Static, so one container serves every thread; Get calls Resolve on it, which throws
        /// NullReferenceException if SetDepandnacyResolver has not run yet.
        /// </summary>
        private static IUnityContainer _unityContainer;

        private static ContractManagerEntities ContractManagerEntities
        {
            get
            {
             
                // A new ThreadLocal is built on every read, so each read yields a freshly
                // constructed entities instance rather than a cached one.
                return new ThreadLocal<ContractManagerEntities>(() => new ContractManagerEntities()).Value;
            }
        }
        /// <summary>
        /// Per context and per thread; the first read of Value on a thread seeds the stack with one
        /// new entities instance, and IsValueCreated stays false until then.
        /// </summary>
        internal ThreadLocal<Stack<ContractManagerEntities>> ContractManagerEntitiesStack = new ThreadLocal<Stack<ContractManagerEntities>>(
                                                                                                                        () => {
                                                                                                                            var stack = new Stack<ContractManagerEntities>();
                                                                                                                            stack.Push(ContractManagerEntities);
                                                                                                                            return stack;
                                                                                                                        });

        /// <summary>
        /// Static, so one value is shared by every context and thread.
        /// </summary>
        public static string UnAuthMessage { get; set; }

        #endregion
        #region "Current Context"

        /// <summary>
        /// Each thread sees its own Value, which is null until assigned.
        /// </summary>
        private static ThreadLocal<Context> ContextInstance = new ThreadLocal<Context>();
        public static Context Instance
        {
            get
            {
                return ContextInstance.Value;
            }
            set
            {
                // A context that is replaced is disposed with its entity containers.
                if (ContextInstance.Value != null && ContextInstance.Value != value)
                {
                    ContextInstance.Value.Dispose();
                }
                ContextInstance.Value = value;
            }
        }

        public ContractManagerEntities Container
        {
            get
            {
               
                // Peek reads the top without removing it, so repeated reads on one thread return
                // the same instance while the stack is unchanged.
                return ContractManagerEntitiesStack.Value.Peek();
            }
        }

        public void Commit()
        {
            // Saves pending changes on the top entities instance only.
            Container.SaveChanges();
        }
        /// <summary>
        /// Disposes this thread's entity instances on the stack, then the ThreadLocal holder.
        /// </summary>
        public virtual void Dispose() 
        {
            if (ContractManagerEntitiesStack.IsValueCreated)
            {
                // Stack enumeration runs from the top down, so every instance pushed on this
                // thread is disposed.
                foreach (var entities in ContractManagerEntitiesStack.Value)
                {
                    entities.Dispose();
                }
            }
            // After this, reading Container throws ObjectDisposedException.
            ContractManagerEntitiesStack.Dispose();
        }
        #endregion

        #region "Authentication"

        public UserSummaryModel CurrentUser { get; set; }


        public static void SetContext(string token = null, bool allowAnonymous = false)
        {
            var context = new Context();

            // An anonymous context keeps CurrentUser null and is installed without any lookup.
            if (allowAnonymous)
            {
                Instance = context;
                return;
            }
            // A null or unparsable token gives a null user, so Install clears Instance, disposing
            // any previous context, and disposes the new one.
            context.CurrentUser = context.SetUser(token);
            Install(context);

        }

        public static void SetContextByUserId(string userName)
        {
            var context = new Context();
            context.CurrentUser = context.SetUserByUserName(userName);
            Install(context);
        }

        /// <summary>
        /// Makes a signed-in context the thread's own. When sign-in failed, the thread is left with
        /// no context and the new one is disposed.
        /// </summary>
        private static void Install(Context context)
        {
            Instance = context.CurrentUser != null ? context : null;
            if (context.CurrentUser == null)
            {
                context.Dispose();
            }
        }
        /// <summary>
        /// Lookups run in a fixed order: email, then user name, then initial plus surname. The
        /// first match wins.
        /// </summary>
        private UserSummaryModel SetUserByUserName(string userName)
        {
             if (string.IsNullOrEmpty(userName))
            {
                return null;
            }
            var container = Container;
            // Both sides are lowered, so the match ignores case; more than one active match throws
            // from SingleOrDefault.
            var user = container.Users.SingleOrDefault(u => u.Contact.Email.ToLower().Equals(userName.ToLower()) && u.IsActive);
            if (user == null)
            {
                user = container.Users.SingleOrDefault(u => u.UserName != null && u.UserName.ToLower().Equals(userName.ToLower()) && u.IsActive);
            }
            if (user == null)
            {
                // For "jsmith", firstLetter is "j" and lastName is "smith", matching an active
                // contact whose first name starts with j and whose surname is smith;
                // FirstOrDefault takes the first of several matches.
                var firstLetter = userName[0].ToString().ToLower();
                var lastName = userName.Substring(1).ToLower();
                user = container.Users.FirstOrDefault(u => u.Contact.FirstName.ToLower().StartsWith(firstLetter) && u.Contact.Name.ToLower().Equals(lastName) && u.IsActive);
            }
            if (user == null)
            {
                return null;
            }
            // An existing token is kept, so a client still holding it can keep signing in through
            // SetUser.
            if (!user.Token.HasValue)
            {
                user.Token = Guid.NewGuid();
            }
            user.LastLogin = DateTime.UtcNow;
            // One save stores the new token and LastLogin together.
            container.SaveChanges();
            return MapUser(user);
        }

        private UserSummaryModel SetUser(string token = null)
        {
            if (token == null)
            {
                return null;
            }
            var container = Container;
            Guid parsedToken;
            // A token that is not a GUID returns null without a query.
            if (Guid.TryParse(token, out parsedToken))
            {
                var user = container.Users.SingleOrDefault(u => u.Token == parsedToken && u.IsActive);
                if (user == null)
                {
                    return null;
                }
                user.LastLogin = DateTime.UtcNow;
                container.SaveChanges();
                return MapUser(user);
            }
            return null;
        }
        /// <summary>
        /// Reads the Contact and UserType navigation properties, so both must be loadable for the
        /// user.
        /// </summary>
        private UserSummaryModel MapUser(User user)
        {
            return new UserSummaryModel()
            {
                Id = user.Id,
                AuthToken = user.Token,
                HasWritePermission = user.UserType.HasWritePermission,
                Contact = new ContactModel()
                              {
                                  FirstName = user.Contact.FirstName,
                                  LastName = user.Contact.Name,
                                  MiddleName = user.Contact.MiddleName,
                                  Email = user.Contact.Email
                              },
                PasswordChangeRequiredOnNextLogin = user.PasswordChangeRequiredOnNextLogin,
                Role = user.UserType.Name,
                UserType = new UserTypeModel()
                                      {
                                          Id = user.UserType_Id, 
                                          Name = user.UserType.Name,
                                          HasWritePermission = user.UserType.HasWritePermission,
                                         
                                      }
            };
        }
        #endregion
        #region "Dependancy Injection"

        public static void SetDepandnacyResolver(IUnityContainer container)
        {
            _unityContainer = container;
        }

        public static T Get<T>(string name = "")
        {
            // A null or empty name resolves the unnamed registration; any other name is lowered
            // first, so "Mail" and "mail" resolve the same registration.
            return string.IsNullOrEmpty(name) ? _unityContainer.Resolve<T>() : _unityContainer.Resolve<T>(name.ToLower());
        }

        #endregion
    }
}
