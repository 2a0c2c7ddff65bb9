/*
 * Tests orders, order modifications and performance places through a signed-in TestHost. Seed
 * writes the lookup rows that the order tests use by id: two programs, order types, a scope, a
 * change type, changes made and contact 2. Each entity is created with Post, listed, read, changed
 * with Put and deleted with a ".../delete" Post. Put on orders and modifications takes a section
 * query value, and only the fields of that section are applied.
 */
using System.Linq;
using Xunit;

namespace ContractManager.Tests
{
    public class OrdersTests
    {
        /// <summary>Two programs, order types, a scope, a change type, changes made and a second contact.</summary>
        internal static void Seed(TestHost host)
        {
            // Contact 2 is stored with lower-case names. The read below shows how they come back.
            host.Sql(@"INSERT INTO Programs (Id, Name, DateCreated, IsActive) VALUES (1, 'Alpha', '2024-01-01', 1), (2, 'Beta', '2024-01-01', 1);
                INSERT INTO OrderTypes (Id, Name, IsActive) VALUES (1, 'Task', 1), (2, 'Delivery', 1);
                INSERT INTO OrderScopes (Id, Name, IsActive) VALUES (1, 'Full', 1);
                INSERT INTO ChangeTypes (Id, Name, IsActive) VALUES (1, 'Admin', 1);
                INSERT INTO ChangeMades (Id, Name, IsActive) VALUES (1, 'Price', 1), (2, 'Period', 1);
                INSERT INTO Contacts (Id, FirstName, Name, DateCreated, DateModified, IsEnabled) VALUES (2, 'jane', 'doe', '2024-01-01', '2024-01-01', 1);");
        }

        [Fact]
        public void OrdersAreCreatedListedReadUpdatedAndDeleted()
        {
            using (var host = new TestHost())
            {
                host.Login();
                Seed(host);
                var id = (int)host.Post("api/orders", new { program = new { id = 1 }, orderNo = "10", description = "first", orderType = new { id = 1 }, orderScope = new { id = 1 }, customer = new { id = 2 }, limitofFundsAmount = 12.349m })["id"];
                host.Post("api/orders", new { program = new { id = 1 }, orderNo = "2" });
                host.Post("api/orders", new { program = new { id = 2 }, orderNo = "3" });

                var list = host.Get("api/orders?programId=1");
                // Only program 1's orders are listed, and "2" comes before "10", so order numbers
                // are sorted as numbers, not as text.
                Assert.Equal(new[] { "2", "10" }, list["data"].Select(o => (string)o["orderNo"]));

                var order = host.Get("api/orders/" + id);
                Assert.Equal("Alpha", (string)order["program"]["name"]);
                Assert.Equal("Task", (string)order["orderType"]["name"]);
                // The stored "doe" is answered as "Doe".
                Assert.Equal("Doe", (string)order["customer"]["lastName"]);
                // The 12.349 that was sent comes back as 12.34. The third decimal is dropped, not
                // rounded, since rounding would give 12.35.
                Assert.Equal(12.34m, (decimal)order["limitofFundsAmount"]);

                // The DETAILS section applies the order number, description and type.
                var updated = host.Put("api/orders/" + id + "?section=DETAILS", new { program = new { id = 1 }, orderNo = "11", description = "changed", orderType = new { id = 2 } });
                Assert.Equal("11", (string)updated["orderNo"]);
                Assert.Equal("Delivery", (string)updated["orderType"]["name"]);
                // The ACCOUNT_MANAGER section stores one OrderAccountingManagers row for each id
                // sent, here 2.
                host.Put("api/orders/" + id + "?section=ACCOUNT_MANAGER", new { program = new { id = 1 }, orderNo = "11", accountManagers = new[] { new { id = 1 }, new { id = 2 } } });
                Assert.Equal(2L, host.Scalar("SELECT COUNT(*) FROM OrderAccountingManagers WHERE Order_Id = " + id));

                Assert.Equal(id, (int)host.Post("api/orders/" + id + "/delete")["id"]);
            }
        }

        [Fact]
        public void OrderModificationsAreCreatedListedReadUpdatedAndDeleted()
        {
            using (var host = new TestHost())
            {
                host.Login();
                Seed(host);
                var order = (int)host.Post("api/orders", new { program = new { id = 1 }, orderNo = "1", description = "order one" })["id"];
                var other = (int)host.Post("api/orders", new { program = new { id = 1 }, orderNo = "2" })["id"];
                var id = (int)host.Post("api/orderModifications", new { order = new { id = order }, modificationNo = "10", costAmount = 5m, changeType = new { id = 1 }, changeMades = new[] { new { id = 1 } } })["id"];
                host.Post("api/orderModifications", new { order = new { id = order }, modificationNo = "2" });
                host.Post("api/orderModifications", new { order = new { id = other }, modificationNo = "1" });

                // orderIds limits the list to one order's modifications, sorted by number as
                // numbers: "2" then "10". Without it, all 3 in program 1 are counted.
                var list = host.Get("api/orderModifications?programId=1&orderIds=" + order);
                Assert.Equal(new[] { "2", "10" }, list["data"].Select(m => (string)m["modificationNo"]));
                Assert.Equal(3, (int)host.Get("api/orderModifications?programId=1")["totalRecords"]);

                var modification = host.Get("api/orderModifications/" + id);
                Assert.Equal("1", (string)modification["order"]["orderNo"]);
                Assert.Equal("Admin", (string)modification["changeType"]["name"]);
                Assert.Equal("Price", (string)modification["changeMades"][0]["name"]);
                // Reading the order includes its two modifications but not the other order's one.
                Assert.Equal(2, host.Get("api/orders/" + order)["orderModifications"].Count());

                // CHANGES_MADE replaces the set, so only "Period" is left and "Price" is gone.
                var updated = host.Put("api/orderModifications/" + id + "?section=CHANGES_MADE", new { order = new { id = order }, modificationNo = "10", changeMades = new[] { new { id = 2 } } });
                Assert.Equal("Period", (string)updated["changeMades"].Single()["name"]);

                Assert.Equal(id, (int)host.Post("api/orderModifications/" + id + "/delete")["id"]);
            }
        }

        [Fact]
        public void OrderAndModificationUpdatesApplyOnlyTheirSection()
        {
            using (var host = new TestHost())
            {
                host.Login();
                Seed(host);
                var order = (int)host.Post("api/orders", new { program = new { id = 1 }, orderNo = "1", description = "kept" })["id"];
                // FINANCIALS applies only the amount. The orderNo "9" and the description
                // "ignored" are not stored, so "1" and "kept" remain.
                var updated = host.Put("api/orders/" + order + "?section=FINANCIALS", new { program = new { id = 1 }, orderNo = "9", description = "ignored", limitofFundsAmount = 7m });
                Assert.Equal(new object[] { "1", "kept", 7m }, new object[] { (string)updated["orderNo"], (string)updated["description"], (decimal)updated["limitofFundsAmount"] });

                var id = (int)host.Post("api/orderModifications", new { order = new { id = order }, modificationNo = "1", description = "kept" })["id"];
                // Here too the new modificationNo "9" is ignored and only feeAmount is applied.
                var modification = host.Put("api/orderModifications/" + id + "?section=FINANCIALS", new { order = new { id = order }, modificationNo = "9", feeAmount = 3m });
                Assert.Equal(new object[] { "1", 3m }, new object[] { (string)modification["modificationNo"], (decimal)modification["feeAmount"] });
                // The last log entry holds "FeeAmount":null even though the update set the fee to
                // 3.
                Assert.Contains("\"FeeAmount\":null", host.LastLog());
            }
        }

        [Fact]
        public void PerformancePlacesAreCreatedListedRenamedAndDeleted()
        {
            using (var host = new TestHost())
            {
                host.Login();
                var id = (int)host.Post("api/performancePlaces", new { name = "Denver" })["id"];
                host.Post("api/performancePlaces", new { name = "Austin" });
                host.Post("api/performancePlaces", new { name = "Boston" });

                // Neither "Austin" nor "Boston" starts with "S", and both contain a lower-case
                // "s". The filter is therefore a case-insensitive match anywhere in the name, and
                // "Denver" is left out.
                var list = host.Get("api/performancePlaces?name=S");
                Assert.Equal(new[] { "Austin", "Boston" }, list["data"].Select(p => (string)p["name"]));

                Assert.Equal("Dallas", (string)host.Put("api/performancePlaces/" + id, new { name = "Dallas" })["name"]);
                // After the rename to "Dallas", all three places contain an "s".
                Assert.Equal(3, host.Get("api/performancePlaces?name=s")["data"].Count());
                Assert.Equal(id, (int)host.Post("api/performancePlaces/" + id + "/delete")["id"]);
            }
        }
    }
}
