/*
 * Checks sign-in and sign-out through the Web API over a TestHost that is disposed at the end of
 * each test. One test signs in with the UAT login and its token. Another signs in with the SMUSER
 * header and then with the session cookie that the header's response sets. The rest cover the
 * WebApiAuth filter alone, changing the password and logging out. A request that no one is signed
 * in for either redirects to the error page or gets a 404 with a message, depending on the case.
 */
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Http;
using System.Web.Http.Controllers;
using System.Web.Http.Filters;
using ContractManager.Api.Common;
using ContractManager.Api.Controllers;
using ContractManager.Entities.Common;
using ContractManager.Utilities.Helpers;
using Xunit;

namespace ContractManager.Tests
{
    public class AccountsTests
    {
        [Fact]
        public void UatLoginGivesATokenThatSignsInLaterCalls()
        {
            using (var host = new TestHost())
            {
                // Login sets host.Token, which later calls send. Setting it to null below makes
                // the next request go out with no token.
                host.Login();
                var users = host.Get("api/users");
                // The first user in the list is the seeded admin.
                Assert.Equal("admin", (string)users["data"][0]["userName"]);

                host.Token = null;
                var redirect = host.Raw(HttpMethod.Get, "api/users");
                // With no token the request is redirected to the absolute error page URL rather
                // than refused outright.
                Assert.Equal(HttpStatusCode.Redirect, redirect.StatusCode);
                Assert.Equal("http://127.0.0.1/Home/Error", redirect.Headers.Location.ToString());
            }
        }

        [Fact]
        public void WebApiAuthStopsAnActionThatRunsWithNoSignedInUser()
        {
            var config = new HttpConfiguration();
            // The descriptor for AccountsController.Logout is built by hand, so the filter runs
            // with no host or routing.
            var action = new ReflectedHttpActionDescriptor(new HttpControllerDescriptor(config, "Accounts", typeof(AccountsController)), typeof(AccountsController).GetMethod("Logout"));
            var context = new HttpActionContext(new HttpControllerContext { Configuration = config, Request = new HttpRequestMessage() }, action);
            var ran = false;
            // A null Context.Instance means no user is signed in on this thread when the filter
            // runs.
            Context.Instance = null;
            // The continuation sets ran. Because ran stays false and the status is 404, the filter
            // answered by itself without calling the action.
            var response = ((IActionFilter)new WebApiAuth()).ExecuteActionFilterAsync(context, CancellationToken.None,
                () => { ran = true; return Task.FromResult(new HttpResponseMessage()); }).Result;
            Assert.False(ran);
            Assert.Equal(HttpStatusCode.NotFound, response.StatusCode);
        }

        [Fact]
        public void OutsideUatSiteMinderHeaderSignsInAndItsSessionCookieSignsInLaterCalls()
        {
            using (var host = new TestHost(uat: false))
            {
                // prepare adds the SMUSER header to this request only.
                var response = host.Raw(HttpMethod.Get, "api/users/current", prepare: r => r.Headers.Add("SMUSER", "admin@example.com"));
                Assert.Equal(HttpStatusCode.OK, response.StatusCode);
                // Keeps only the name=value part of the _gh_sess cookie and drops attributes after
                // the first ';'.
                var cookie = response.Headers.GetValues("Set-Cookie").Single(c => c.StartsWith("_gh_sess=")).Split(';')[0];
                var token = host.Scalar("SELECT Token FROM Users WHERE Id = 1").ToString();
                // The cookie value is TextHelper.EncryptDecrypt applied to the token stored for
                // user 1.
                Assert.Equal("_gh_sess=" + TextHelper.EncryptDecrypt(token), cookie);

                var current = host.Send(HttpMethod.Get, "api/users", prepare: r => r.Headers.Add("Cookie", cookie));
                Assert.Equal("admin", (string)current["data"]["data"][0]["userName"]);
                // With neither the header nor the cookie, the user is sent to the sign-in page.
                var redirect = host.Raw(HttpMethod.Get, "api/users/1");
                Assert.Equal(HttpStatusCode.Redirect, redirect.StatusCode);
                Assert.Equal("http://127.0.0.1/Home/Error", redirect.Headers.Location.ToString());
            }
        }

        [Fact]
        public void ResetPasswordNeedsTheOldPasswordAndTheNewOneThenSignsIn()
        {
            using (var host = new TestHost())
            {
                host.Login();
                // A wrong old password is refused with isSuccess false and a message. The password
                // is left unchanged, since the correct old one still works on the next call.
                var wrong = host.Send(HttpMethod.Post, "api/Accounts/ResetPassword", new { oldPassword = "wrong", newPassword = "New!pass1" });
                Assert.False((bool)wrong["isSuccess"]);
                Assert.Equal("Old password doesn't match", (string)wrong["message"]);

                Assert.False((bool)host.Post("api/Accounts/ResetPassword", new { oldPassword = TestHost.AdminPassword, newPassword = "New!pass1" })["passwordChangeRequiredOnNextLogin"]);
                host.Token = null;
                // After the change the old password no longer signs in, and the new one below
                // does.
                Assert.False((bool)host.Send(HttpMethod.Post, "api/Accounts/Login", new { userName = "admin", password = TestHost.AdminPassword })["isSuccess"]);
                host.Login("admin", "New!pass1");
            }
        }

        [Fact]
        public void LogoutClearsTheToken()
        {
            using (var host = new TestHost())
            {
                host.Login();
                // Logout answers with the signed-in user's id, 1, and sets the stored token to
                // NULL.
                Assert.Equal(1, (int)host.Post("api/Accounts/Logout")["id"]);
                Assert.Equal(System.DBNull.Value, host.Scalar("SELECT Token FROM Users WHERE Id = 1"));
                var notAuthorised = host.Raw(HttpMethod.Get, "api/users/current");
                // After logout the answer is a 404 carrying the not-authorized text, not the
                // redirect seen in the first test.
                Assert.Equal(HttpStatusCode.NotFound, notAuthorised.StatusCode);
                Assert.Contains("You are not authorized", notAuthorised.Content.ReadAsStringAsync().Result);
            }
        }
    }
}
