/*
 * xUnit tests drive the user, contact and program-owner endpoints through a TestHost, each test
 * opening its own host in a using block and logging in before any call. They check paging,
 * filters, updates, deletes, the last audit log entry, 401 responses for missing rights, and
 * failure bodies carrying isSuccess false. Raw SQL seeds the lookup rows the requests point at.
 * One test changes a static setting and restores it in a finally block.
 */
using System.Linq;
using System.Net;
using System.Net.Http;
using Xunit;

namespace ContractManager.Tests
{
    public class UsersContactsTests
    {
        private static object NewUser(string userName, int type, string password = "Secret!1") => new
        {
            userName, password, userType = new { id = type },
            contact = new { firstName = userName + "first", lastName = userName + "last", email = userName + "@example.com" }
        };

        [Fact]
        public void UsersAreCreatedListedReadUpdatedAndSoftDeleted()
        {
            using (var host = new TestHost())
            {
                // Later asserts show this parameterless login acts as "admin", which already
                // exists, so the users count starts at one.
                host.Login();
                var ann = (int)host.Post("api/users", NewUser("ann", 1))["id"];
                var bob = (int)host.Post("api/users", NewUser("bob", 2))["id"];

                // Admin plus the two new users make 3 records; with pageSize 2 that is 2 pages,
                // and page 2 holds only the third user, bob.
                var page = host.Get("api/users?pageSize=2&pageNo=2");
                Assert.Equal(3, (int)page["totalRecords"]);
                Assert.Equal(2, (int)page["totalPage"]);
                Assert.Equal("bob", (string)page["data"].Single()["userName"]);
                // Only admin has logged in, so a wide last-login range matches just that user.
                Assert.Equal("admin", (string)host.Get("api/users?lastLoginFrom=2000-01-01&lastLoginTo=2999-01-01")["data"].Single()["userName"]);
                // "BOBLA" is not in any user name but is in bob's last name "boblast" if case is
                // ignored, so the name filter reaches contact names.
                Assert.Equal("bob", (string)host.Get("api/users?name=BOBLA")["data"].Single()["userName"]);
                // Sent as "annfirst", read back with a capital first letter.
                Assert.Equal("Annfirst", (string)host.Get("api/users/" + ann)["contact"]["firstName"]);
                Assert.Equal("admin", (string)host.Get("api/users/current")["userType"]["name"]);

                var updated = host.Put("api/users/" + bob, new { userName = "bobby", userType = new { id = 1 }, contact = new { email = "bobby@example.com" } });
                Assert.Equal("bobby", (string)updated["userName"]);
                Assert.Contains("\"UserName\":\"bob\"", host.LastLog());
                Assert.Equal("admin", (string)host.Get("api/users/" + bob)["userType"]["name"]);

                host.Post("api/users/" + ann + "/delete");
                // Ann no longer appears and the rest come back as bobby then admin.
                Assert.Equal(new[] { "bobby", "admin" }, host.Get("api/users?isList=true")["data"].Select(u => (string)u["userName"]));
                // With no password and no default set, the user name is not the password.
                TestHost.SetSetting("User.DefaultPass", null);
                // The setting is static, so finally restores it even if the post throws, keeping
                // other tests on the default.
                try { host.Post("api/users", NewUser("cy", 2, null)); }
                finally { TestHost.SetSetting("User.DefaultPass", "ChangeMe1!"); }
                Assert.False((bool)host.Send(HttpMethod.Post, "api/Accounts/Login", new { userName = "cy", password = "cy" })["isSuccess"]);
                // Bobby still logs in with the creation password, so the update left it unchanged.
                host.Login("bobby", "Secret!1");
            }
        }

        [Fact]
        public void ADuplicateUserNameIsAFailureBody()
        {
            using (var host = new TestHost())
            {
                host.Login();
                // Send is used so the failure body can be read; "admin" is already taken.
                var result = host.Send(HttpMethod.Post, "api/users", NewUser("admin", 1));
                Assert.False((bool)result["isSuccess"]);
                Assert.Contains("already in use", (string)result["message"]);
            }
        }

        [Fact]
        public void WritesNeedWritePermissionAndUserCreationNeedsAdmin()
        {
            using (var host = new TestHost())
            {
                host.Login();
                // Type 3 may write; viv's refusal below shows type 2 may not.
                host.Sql("INSERT INTO UserTypes (Id, Name, HasWritePermission) VALUES (3, 'editor', 1)");
                host.Post("api/users", NewUser("viv", 2));
                host.Post("api/users", NewUser("ed", 3));

                host.Login("viv", "Secret!1");
                Assert.Equal(HttpStatusCode.Unauthorized, host.Raw(HttpMethod.Post, "api/contacts", new { firstName = "x" }).StatusCode);

                host.Login("ed", "Secret!1");
                Assert.True((bool)host.Send(HttpMethod.Post, "api/contacts", new { firstName = "x" })["isSuccess"]);
                // Write permission is enough for contacts but not for creating users.
                Assert.Equal(HttpStatusCode.Unauthorized, host.Raw(HttpMethod.Post, "api/users", NewUser("eve", 2)).StatusCode);
            }
        }

        [Fact]
        public void ContactsAreCreatedFilteredUpdatedAndSoftDeleted()
        {
            using (var host = new TestHost())
            {
                host.Login();
                host.Sql("INSERT INTO Countries (Id, Name) VALUES (7, 'Norway')");
                var first = (int)host.Post("api/contacts", new { firstName = "carl", lastName = "olsen", phone = "+47 123-456", type = "C", address = new { city = "Oslo", country = new { id = 7 } } })["id"];
                // A create logs only "Contact <id> "; with id 5 that is "Contact 5 ".
                Assert.Equal("Contact " + first + " ", host.LastLog());
                host.Post("api/contacts", new { firstName = "dora", lastName = "berg", email = "dora@example.com", type = "P", company = new { id = first } });

                Assert.Equal(new[] { "Carl", "Dora" }, host.Get("api/contacts")["data"].Select(c => (string)c["firstName"]));
                // Both filters ignore case: "OLS" matches "olsen" and "c" matches "C".
                var carl = host.Get("api/contacts?name=OLS&type=c")["data"].Single();
                Assert.Equal("Norway", (string)carl["address"]["country"]["name"]);

                var updated = host.Put("api/contacts/" + first, new { lastName = "hansen", type = "C", address = new { city = "Bergen" } });
                Assert.Equal("Hansen", (string)updated["lastName"]);
                Assert.Contains("\"Name\":\"olsen\"", host.LastLog());
                // The update's address sent no country, yet the stored Norway is kept.
                Assert.Equal("Norway", (string)updated["address"]["country"]["name"]);

                host.Post("api/contacts/" + first + "/delete");
                var dora = host.Get("api/contacts")["data"].Single();
                // With carl deleted only dora is listed, but her company still reads back carl's
                // updated last name.
                Assert.Equal("Hansen", (string)dora["company"]["lastName"]);
            }
        }

        [Fact]
        public void ProgramOwnersAreAddedAndRemoved()
        {
            using (var host = new TestHost())
            {
                host.Login();
                host.Sql("INSERT INTO Programs (Id, Name, DateCreated, IsActive) VALUES (1, 'P1', '2024-01-01', 1), (2, 'P2', '2024-01-01', 1);" +
                         "INSERT INTO ProgramRoles (Id, Name, IsActive) VALUES (1, 'Manager', 1), (2, 'Lead', 1)");
                var owner = (int)host.Post("api/programOwners", new { program = new { id = 1 }, user = new { id = 1 }, programRole = new { id = 1 } })["id"];
                host.Post("api/programOwners", new { program = new { id = 2 }, user = new { id = 1 }, programRole = new { id = 2 } });
                Assert.Equal("Owner already exist", (string)host.Send(HttpMethod.Post, "api/programOwners", new { program = new { id = 1 }, user = new { id = 1 }, programRole = new { id = 1 } })["message"]);
                // Scalar hands back COUNT(*) as a long, hence 2L.
                Assert.Equal(2L, host.Scalar("SELECT COUNT(*) FROM ProgramOwners"));

                host.Post("api/programOwners/" + owner + "/delete");
                // Only the owner row for program 2 is left.
                Assert.Equal(2L, host.Scalar("SELECT Program_Id FROM ProgramOwners"));
            }
        }
    }
}
