/*
 * Checks Context, which holds the signed-in user for the current thread. SetContextByUserId finds
 * a user by email, then by user name, then by initial plus surname, and only among active users.
 * It also checks that a token is issued once and then signs in by itself.
 * ContractManagerTransactionalScope.Save turns validation errors into a RuleViolation, and the
 * scope's context is popped when the scope is disposed. The SignIn helper reads Context.Instance
 * right after the lookup, so a failed lookup shows up as null.
 */
using System;
using ContractManager.Entities;
using ContractManager.Entities.Common;
using ContractManager.Utilities.Exceptions;
using Xunit;

namespace ContractManager.Tests
{
    public class ContextTests
    {
        /// <summary>Signs in on this thread, which may still hold the previous sign-in.</summary>
        private static int? SignIn(string userName)
        {
            Context.SetContextByUserId(userName);
            // Null when the lookup left Context.Instance empty, that is, when no active user
            // matched.
            return Context.Instance?.CurrentUser.Id;
        }

        [Fact]
        public void UserNameLooksUpEmailThenUserNameThenInitialAndSurnameAmongActiveUsers()
        {
            using (var host = new TestHost())
            {
                // "jsmith" is user 2's email, user 3's initial plus surname and user 4's user name.
                host.Sql(@"INSERT INTO Contacts (Id, FirstName, Name, Email, DateCreated, DateModified, IsEnabled) VALUES
                    (2, 'Ann', 'Lee', 'jsmith', '2024-01-01', '2024-01-01', 1), (3, 'John', 'Smith', 'js@example.com', '2024-01-01', '2024-01-01', 1),
                    (4, 'Kim', 'Ray', 'kr@example.com', '2024-01-01', '2024-01-01', 1);
                    INSERT INTO Users (Id, UserName, DateCreated, DateModified, UserType_Id, Contact_Id, IsActive, PasswordChangeRequiredOnNextLogin) VALUES
                    (2, 'alee', '2024-01-01', '2024-01-01', 2, 2, 1, 0), (3, 'john', '2024-01-01', '2024-01-01', 2, 3, 1, 0), (4, 'jsmith', '2024-01-01', '2024-01-01', 2, 4, 1, 0);");

                // Matching ignores case. "JSmith" fits user 2 by email, user 4 by user name and
                // user 3 by initial plus surname, and the email match wins.
                Assert.Equal(2, SignIn("JSmith"));
                host.Sql("UPDATE Users SET IsActive = 0 WHERE Id = 2");
                // With user 2 inactive, the user name match (4) is taken before the
                // initial-plus-surname match (3).
                Assert.Equal(4, SignIn("JSmith"));
                host.Sql("UPDATE Users SET IsActive = 0 WHERE Id = 4");
                Assert.Equal(3, SignIn("JSmith"));
                host.Sql("UPDATE Users SET IsActive = 0 WHERE Id = 3");
                // With all three inactive, no one matches and the thread is left signed out.
                Assert.Null(SignIn("JSmith"));
            }
        }

        [Fact]
        public void TokenIsIssuedOnceAndSignsIn()
        {
            using (var host = new TestHost())
            {
                // The first sign-in creates a token and stores it in Users.Token.
                SignIn("admin");
                var token = Context.Instance.CurrentUser.AuthToken;
                Assert.Equal(token.ToString(), host.Scalar("SELECT Token FROM Users WHERE Id = 1").ToString());
                // Signing in again, this time by email, keeps the same token rather than issuing a
                // new one.
                SignIn("admin@example.com");
                Assert.Equal(token, Context.Instance.CurrentUser.AuthToken);

                // Clearing the instance first shows that SetContext with the token alone restores
                // the user.
                Context.Instance = null;
                Context.SetContext(token.ToString());
                Assert.Equal("admin", Context.Instance.CurrentUser.Role);
                // A token that signs no one in leaves the thread signed out, not as the user before.
                Context.SetContext(Guid.NewGuid().ToString());
                Assert.Null(Context.Instance);
            }
        }

        [Fact]
        public void SaveTurnsEntityValidationErrorsIntoARuleViolation()
        {
            using (new TestHost())
            {
                // Gives the thread a context with no token. Its Container is the one the scope's
                // own container must not replace once the scope ends.
                Context.SetContext(null, true);
                var outer = Context.Instance.Container;
                using (var scope = new ContractManagerTransactionalScope())
                {
                    // A Program with no Name fails validation when saved. The RuleViolation
                    // message ends with the failing property, ":Name".
                    scope.Container.Programs.Add(new Program { DateCreated = DateTime.UtcNow });
                    Assert.EndsWith(":Name", Assert.Throws<RuleViolation>(() => scope.Save()).Message);
                }
                // The scope's context leaves the stack when the scope is disposed.
                Assert.Same(outer, Context.Instance.Container);
            }
        }
    }
}
