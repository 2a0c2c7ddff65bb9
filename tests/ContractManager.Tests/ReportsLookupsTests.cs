/*
 * Checks the three report endpoints and every lookup list against rows the tests put straight into
 * the SQLite database. The report test seeds programs, terms, owners and orders in one script,
 * including an inactive program and an inactive order. It then reads each report with and without
 * filters. The lookup test inserts two rows per table and compares each endpoint with the same
 * table read directly.
 */
using System.Linq;
using Xunit;

namespace ContractManager.Tests
{
    public class ReportsLookupsTests
    {
        [Fact]
        public void TheThreeReportsListSeveralItemsAndApplyTheirFilters()
        {
            using (var host = new TestHost())
            {
                host.Login();
                host.Sql(@"INSERT INTO ProgramPhaseTypes (Id, Name) VALUES (1, 'Award'), (2, 'Closeout');
                    INSERT INTO Terms (Id, Name, IsActive) VALUES (1, 'T1', 1), (2, 'T2', 1);
                    INSERT INTO ContractTypes (Id, Name, IsActive) VALUES (1, 'FFP', 1);
                    INSERT INTO ProgramRoles (Id, Name, IsActive) VALUES (1, 'HP Contract Administrator', 1);
                    INSERT INTO OrderTypes (Id, Name, IsActive) VALUES (1, 'Task', 1);
                    INSERT INTO CageCodes (Id, Name, IsActive) VALUES (1, 'C1', 1);
                    INSERT INTO Programs (Id, Name, ProgramNumber, DateCreated, IsActive, OriginalEstimatedLifeCycleContractValue, CurrentObligatedFunds, CurrentEstimatedLifeCycleContractValue, ProgramPhaseType_Id, CageCode_Id)
                    VALUES (1, 'Alpha', 'P1', '2024-01-01', 1, 100, 50, 200, 1, 1), (2, 'Beta', 'P2', '2024-01-01', 1, 1000, 500, 2000, 2, NULL), (3, 'Gamma', 'P3', '2024-01-01', 0, 100, 50, 200, 1, NULL);
                    INSERT INTO ProgramContractTypes VALUES (1, 1);
                    INSERT INTO TermAndConditions (Term_Id, Program_Id) VALUES (1, 1), (2, 2), (1, 3);
                    INSERT INTO ProgramOwners (User_Id, Program_Id, ProgramRole_Id, IsActive) VALUES (1, 1, 1, 1);
                    INSERT INTO Orders (Id, OrderNo, PopTo, OrderType_Id, Program_Id, IsActive, TotalComulative) VALUES
                    (1, 'O1', '2024-03-10 15:00:00', 1, 1, 1, 10.456), (2, 'O2', '2024-03-20 23:00:00', NULL, 2, 1, 20), (3, 'O3', '2024-04-01', 1, 1, 1, 30), (4, 'O4', '2024-03-15', 1, 1, 0, 40);");

                // Gamma is inactive, so the financial report holds only Beta and Alpha, with Beta
                // first.
                var financial = host.Get("api/Reports/Program/Financial");
                Assert.Equal(new[] { "Beta", "Alpha" }, financial["data"].Select(p => (string)p["name"]));
                Assert.Equal(500m, (decimal)financial["data"][0]["currentObligatedFunds"]);
                // Beta's obligated funds are exactly 500, and Alpha's values are exactly 100 and
                // 200. These filters therefore keep rows that equal the bound.
                Assert.Equal("Beta", (string)host.Get("api/Reports/Program/Financial?currentObligatedFundsGreaterThan=500").SelectToken("data").Single()["name"]);
                Assert.Equal("Alpha", (string)host.Get("api/Reports/Program/Financial?originalEstimatedLifeCycleContractValueLessThan=100&currentEstimatedLifeCycleContractValueLessThan=200").SelectToken("data").Single()["name"]);

                // Alpha has term 1 and Beta term 2. Gamma has term 1 but is inactive, which gives
                // two records.
                var aggregate = host.Get("api/Reports/Programs/Aggregate?termsIds=1,2");
                Assert.Equal(2, (int)aggregate["totalRecords"]);
                var alpha = aggregate["data"][0];
                // Alpha's row joins its one contract type, its term name, the owner in the HP
                // Contract Administrator role, its phase and its cage code.
                Assert.Equal(new[] { "Alpha", "FFP", "T1", "Admin Admin", "Award", "C1" }, new[] { alpha["name"], alpha["contractType"], alpha["terms"], alpha["mainAssignee"], alpha["phase"]["name"], alpha["cageCode"]["name"] }.Select(t => (string)t));
                Assert.Equal("Beta", (string)host.Get("api/Reports/Programs/Aggregate?phaseIds=2").SelectToken("data").Single()["name"]);

                // O1 and O2 end at 15:00 and 23:00 on the from and till days and both are kept, so
                // the till date counts the whole day. O3 ends in April and O4 is inactive.
                var completed = host.Get("api/Reports/Orders/physicallyCompleted?popEndDateFrom=2024-03-10&popEndDateTill=2024-03-20");
                Assert.Equal(new[] { "O1", "O2" }, completed["data"].Select(o => (string)o["orderNo"]));
                // Beta's O2 has no order type and Beta has no owner, so those parts are empty. The
                // stored 10.456 is expected as 10.45.
                Assert.Equal(new[] { "Task:Alpha:Admin Admin:10.45", ":Beta::20" }, completed["data"].Select(o => o["orderType"]["name"] + ":" + o["program"]["name"] + ":" + o["program"]["mainAssignee"] + ":" + o["totalCommulative"]));
                // pageSize limits the page but not totalRecords, which counts all three active
                // orders.
                Assert.Equal(3, (int)host.Get("api/Reports/Orders/physicallyCompleted?pageSize=2")["totalRecords"]);
                Assert.Equal(2, (int)host.Get("api/Reports/Programs/Aggregate")["totalRecords"]);
                Assert.Equal(3, (int)host.Get("api/Reports/Orders/physicallyCompleted")["totalRecords"]);
            }
        }

        [Fact]
        public void EachLookUpListReturnsWhatTheDatabaseHolds()
        {
            using (var host = new TestHost())
            {
                host.Login();
                var lists = new[]
                {
                    "affiliationTypes AffiliationTypes", "awardBasis AwardBasis", "cageCodes CageCodes", "changeMades ChangeMades",
                    "changeTypes ChangeTypes", "competitions Competitions", "contactTypes ContactTypes", "contractOrderings ContractOrderings",
                    "contractTypes ContractTypes", "corporateDuns CorporateDunses", "corporateLocations CorporateLocations", "countries Countries",
                    "orderScopes OrderScopes", "orderTypes OrderTypes", "programPhases ProgramPhaseTypes", "programRoles ProgramRoles",
                    "regulations Regulations", "roles Roles", "serviceOfferings ServiceOfferings", "terms Terms", "userTypes UserTypes"
                }.Select(s => s.Split(' '));
                foreach (var list in lists)
                {
                    var table = list[1];
                    // ContactTypes, ProgramPhaseTypes and Countries get no flag column. UserTypes
                    // sets HasWritePermission and every other table sets IsActive, both to 1.
                    var flag = new[] { "ContactTypes", "ProgramPhaseTypes", "Countries" }.Contains(table) ? "" : table == "UserTypes" ? "HasWritePermission" : "IsActive";
                    var one = flag == "" ? "" : ", 1";
                    // The b row is inserted before the a row, so insertion order and name order
                    // differ.
                    host.Sql($"INSERT INTO {table} (Name{(flag == "" ? "" : ", " + flag)}) VALUES ('{table} b'{one}), ('{table} a'{one})");
                    // The expected text pairs each id with its name as id:name, joined by commas
                    // in name order, and includes seed rows. If the only rows were the two new
                    // ones at ids 7 and 8, it would read 8:Terms a,7:Terms b.
                    var expected = (string)host.Scalar($"SELECT group_concat(Id || ':' || Name, ',') FROM (SELECT Id, Name FROM {table} ORDER BY Name)");
                    var data = host.Get("api/" + list[0]);
                    Assert.Equal(expected, string.Join(",", data.Select(e => (int)e["id"] + ":" + (string)e["name"])));
                }
            }
        }
    }
}
