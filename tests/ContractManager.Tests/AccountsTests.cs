using System.Net;
using System.Net.Http;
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
                host.Login();
                var users = host.Get("api/users");
                Assert.Equal("admin", (string)users["data"][0]["userName"]);

                host.Token = null;
                Assert.Equal(HttpStatusCode.Unauthorized, host.Raw(HttpMethod.Get, "api/users").StatusCode);
            }
        }
    }
}
