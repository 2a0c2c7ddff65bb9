/*
 * Drives the program endpoints and the per-program child endpoints through TestHost's in-process
 * Web API, and asserts on the JSON each call returns. Every test starts from Start, which signs
 * in, inserts lookup rows and creates two programs over HTTP. After that a test works only through
 * the host's request helpers. Send is used where a request answers HTTP 200 with isSuccess false,
 * because Get would fail the test on that flag.
 */
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

namespace ContractManager.Tests
{
    public class ProgramsTests
    {
        /// <summary>
        /// Alpha gets phase 1, contract types 1 and 2, one option period, and user 1 as owner in
        /// role 1. Beta gets phase 2 and contract type 2 only. The lookup rows are inserted first
        /// because the posts refer to them by id.
        /// </summary>
        private static TestHost Start(out int alpha, out int beta)
        {
            var host = new TestHost();
            host.Login();
            host.Sql(@"INSERT INTO ProgramPhaseTypes (Id, Name) VALUES (1, 'Active'), (2, 'Closed');
                INSERT INTO ContractTypes (Id, Name, IsActive) VALUES (1, 'Fixed', 1), (2, 'Hourly', 1);
                INSERT INTO ProgramRoles (Id, Name, IsActive) VALUES (1, 'HP Contract Administrator', 1);");
            alpha = (int)host.Post("api/programs", new { name = "Alpha", rfpNumber = "RFP-1", phase = new { id = 1 }, contractTypes = new[] { new { id = 1 }, new { id = 2 } },
                awardingAgency = new { name = "Navy" }, owners = new[] { new { user = new { id = 1 }, role = new { id = 1 } } }, optionPeriods = new[] { new { number = "1" } } })["id"];
            beta = (int)host.Post("api/programs", new { name = "Beta", phase = new { id = 2 }, contractTypes = new[] { new { id = 2 } } })["id"];
            return host;
        }

        [Fact]
        public void ProgramsAreListedReadUpdatedBySectionAndSoftDeleted()
        {
            using (var host = Start(out var alpha, out var beta))
            {
                // Only Alpha has phase 1, so one name is left. Contract type 2 is on both
                // programs, and the test expects Beta, created second, to be listed first.
                Assert.Equal(new[] { "Alpha" }, host.Get("api/programs?phaseId=1")["data"].Select(p => (string)p["name"]));
                Assert.Equal(new[] { "Beta", "Alpha" }, host.Get("api/programs?contractTypeId=2")["data"].Select(p => (string)p["name"]));
                Assert.Equal(2, host.Get("api/programs/dashboard")["lastCreated"].Count());
                var read = host.Get("api/programs/" + alpha);
                Assert.Equal("0000001.1", (string)read["programNumber"]);
                Assert.Equal(2, read["contractTypes"].Count());
                Assert.Equal("Navy", (string)read["awardingAgency"]["name"]);
                // The main assignee comes from the owner added in Start: user 1 in role 1, whose
                // contact names read Admin Admin.
                Assert.Equal("Admin Admin", (string)read["mainAssignee"]);
                Assert.Single(read["optionPeriods"]);

                // The GENERAL_INFORMATION section takes the new name and phase, but the test
                // expects rfpNumber to stay RFP-1, so that field is not written by this section.
                var updated = host.Put("api/programs/" + alpha + "?section=GENERAL_INFORMATION", new { name = "Alpha 2", rfpNumber = "changed", phase = new { id = 2 } });
                Assert.Equal("Alpha 2", (string)updated["name"]);
                Assert.Equal("Closed", (string)updated["phase"]["name"]);
                Assert.Equal("RFP-1", (string)updated["rfpNumber"]);
                // The newest audit row holds the values from before the update, so the old name
                // Alpha appears in it.
                Assert.Contains("\"Name\":\"Alpha\"", host.LastLog());
                Assert.Equal(1, host.Get("api/programs/dashboard?x=1")["lastUpdated"].Count());

                // Deleting is a POST to the delete route. Afterwards the list skips Beta, and a
                // read by id answers with isSuccess false.
                host.Post("api/programs/" + beta + "/delete");
                Assert.Equal(new[] { "Alpha 2" }, host.Get("api/programs?pageSize=5")["data"].Select(p => (string)p["name"]));
                Assert.False((bool)host.Send(System.Net.Http.HttpMethod.Get, "api/programs/" + beta)["isSuccess"]);
            }
        }

        [Fact]
        public void ProgramHistoriesAndShowCauseNoticesAreKeptPerProgram()
        {
            using (var host = Start(out var alpha, out var beta))
            {
                // There are two history rows for Alpha and one for Beta. The programId filter must
                // return only Alpha's two, in the order they were added.
                var first = (int)host.Post("api/programHistories", new { program = new { id = alpha }, discription = "Awarded" })["id"];
                host.Post("api/programHistories", new { program = new { id = alpha }, discription = "Renewed" });
                host.Post("api/programHistories", new { program = new { id = beta }, discription = "Other" });
                Assert.Equal(new[] { "Awarded", "Renewed" }, host.Get("api/programHistories?programId=" + alpha)["data"].Select(h => (string)h["discription"]));
                Assert.Equal("Admin", (string)host.Put("api/programHistories/" + first, new { discription = "Signed" })["lastModifiedBy"]["contact"]["firstName"]);
                Assert.Equal("Signed", (string)host.Get("api/programHistories?programId=" + alpha + "&pageSize=5")["data"][0]["discription"]);

                // A program with no notice still reads back a record, with showCauseCoreNotice
                // null. After the Put, Alpha's values are stored while Beta's stay empty.
                Assert.Null((bool?)host.Get("api/ShowCauseCoreNotices/" + alpha)["showCauseCoreNotice"]);
                host.Put("api/ShowCauseCoreNotices/" + alpha, new { showCauseCoreNotice = true, showCauseCoreNoticeDate = "2024-02-01T00:00:00", actions = "Cure" });
                var notice = host.Get("api/ShowCauseCoreNotices/" + alpha);
                Assert.True((bool)notice["showCauseCoreNotice"]);
                Assert.Equal("Cure", (string)notice["actions"]);
                Assert.Null((string)host.Get("api/ShowCauseCoreNotices/" + beta)["actions"]);
            }
        }

        [Fact]
        public void TermsAndConditionsAreAddedAsAListUpdatedAndBulkDeleted()
        {
            using (var host = Start(out var alpha, out var beta))
            {
                // Term names 10 and 2 sort differently as text and as numbers, so the expected
                // order Two then Ten pins how the list is ordered.
                host.Sql("INSERT INTO Terms (Id, Name, IsActive) VALUES (1, '10', 1), (2, '2', 1);");
                // One POST takes a list that spans both programs. The returned ids are used in
                // input order, so ids[0] is Ten and ids[1] is Two.
                var added = host.Post("api/termAndConditions", new[] { new { program = new { id = alpha }, term = new { id = 1 }, description = "Ten" },
                    new { program = new { id = alpha }, term = new { id = 2 }, description = "Two" }, new { program = new { id = beta }, term = new { id = 2 }, description = "Beta" } });
                var ids = added.Select(t => (int)t["id"]).ToArray();
                Assert.Equal(new[] { "Two", "Ten" }, host.Get("api/termAndConditions?programId=" + alpha)["data"].Select(t => (string)t["description"]));
                Assert.Equal("Ten 2", (string)host.Put("api/termAndConditions/" + ids[0], new { description = "Ten 2" })["description"]);
                // bulkDelete answers with the ids it removed; Beta's term was not in the list and
                // remains.
                Assert.Equal(new[] { ids[0], ids[1] }, host.Post("api/termAndConditions/bulkDelete", new[] { ids[0], ids[1] }).Select(i => (int)i));
                Assert.Empty(host.Get("api/termAndConditions?programId=" + alpha + "&pageSize=5")["data"]);
                Assert.Single(host.Get("api/termAndConditions?programId=" + beta)["data"]);
            }
        }

        [Fact]
        public void ContractModsAreCreatedReadUpdatedAndDeleted()
        {
            using (var host = Start(out var alpha, out var beta))
            {
                host.Sql("INSERT INTO ChangeTypes (Id, Name, IsActive) VALUES (1, 'Admin', 1); INSERT INTO ChangeMades (Id, Name, IsActive) VALUES (1, 'Scope', 1), (2, 'Price', 1);");
                // Alpha gets mod numbers 10 and 2, and Beta another 10. Alpha's list is expected
                // as 2 then 10, with no Beta row in it.
                var ten = (int)host.Post("api/contractMods", new { program = new { id = alpha }, contractModNumber = "10", changeType = new { id = 1 }, changeMades = new[] { new { id = 1 }, new { id = 2 } } })["id"];
                host.Post("api/contractMods", new { program = new { id = alpha }, contractModNumber = "2" });
                host.Post("api/contractMods", new { program = new { id = beta }, contractModNumber = "10" });
                Assert.Equal(new[] { "2", "10" }, host.Get("api/contractMods?programId=" + alpha)["data"].Select(m => (string)m["contractModNumber"]));
                var read = host.Get("api/contractMods/" + ten);
                Assert.Equal("Admin", (string)read["changeType"]["name"]);
                Assert.Equal(2, read["changeMades"].Count());

                // The update sends back the whole object as it was read, with comments set and
                // changeMades cut to id 2, so the saved set becomes just Price.
                read["comments"] = "Priced";
                read["changeMades"] = JArray.FromObject(new[] { new { id = 2 } });
                var updated = host.Put("api/contractMods/" + ten, read);
                Assert.Equal("Priced", (string)updated["comments"]);
                Assert.Equal(new[] { "Price" }, updated["changeMades"].Select(c => (string)c["name"]));
                Assert.Equal("Priced", (string)host.Get("api/contractMods/" + ten)["comments"]);

                host.Post("api/contractMods/" + ten + "/delete");
                Assert.Equal(new[] { "2" }, host.Get("api/contractMods?programId=" + alpha)["data"].Select(m => (string)m["contractModNumber"]));
                Assert.False((bool)host.Send(System.Net.Http.HttpMethod.Get, "api/contractMods/" + ten)["isSuccess"]);
            }
        }
    }
}
