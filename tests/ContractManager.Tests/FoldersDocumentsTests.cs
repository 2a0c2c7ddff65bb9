/*
 * Exercises program folders, documents stored in S3, the program-contact lookup lists and soft
 * deletion, all through a TestHost signed in as admin. Most tests seed program 1 with the Program
 * SQL constant and then work only through the API. Lists answer a data array and a totalRecords
 * count. The last test checks those lists against raw row counts to show that deleted rows stay in
 * the tables.
 */
using System.Linq;
using Xunit;

namespace ContractManager.Tests
{
    public class FoldersDocumentsTests
    {
        /// <summary>
        /// Seeds program 1, "Alpha". Other seeds are appended to this string so that one Sql call
        /// runs both.
        /// </summary>
        private const string Program = "INSERT INTO Programs (Id, Name, DateCreated, IsActive) VALUES (1, 'Alpha', '2024-01-01', 1);";

        [Fact]
        public void ProgramFoldersAreCreatedListedReadRenamedAndDeleted()
        {
            using (var host = new TestHost())
            {
                host.Login();
                host.Sql(Program);
                // Top-level folders name their program. The child below gives only parentId.
                var top = (int)host.Post("api/programFolders", new { name = "Contracts", program = new { id = 1 } })["id"];
                host.Post("api/programFolders", new { name = "Archive", program = new { id = 1 } });
                var child = (int)host.Post("api/programFolders", new { name = "Drafts", parentId = top })["id"];

                var list = host.Get("api/programFolders?programId=1");
                // Listing by program gives the folders named for it, sorted by name ("Archive" is
                // created second but comes first). "Drafts" is not among them.
                Assert.Equal(new[] { "Archive", "Contracts" }, list["data"].Select(f => (string)f["name"]));
                // Filtering by parentFolderId gives that folder's children, both alone and
                // together with programId.
                Assert.Equal("Drafts", (string)host.Get("api/programFolders?parentFolderId=" + top)["data"].Single()["name"]);
                Assert.Equal("Drafts", (string)host.Get("api/programFolders?programId=1&parentFolderId=" + top)["data"].Single()["name"]);
                Assert.Equal(top, (int)host.Get("api/programFolders/" + child)["parentId"]);

                Assert.Equal("Final", (string)host.Put("api/programFolders/" + child, new { name = "Final" })["name"]);
                // Deleting a folder answers its id. The soft-delete test shows that the folder's
                // sub-folders and their documents also drop out of the lists.
                Assert.Equal(top, (int)host.Post("api/programFolders/" + top + "/delete")["id"]);
            }
        }

        [Fact]
        public void DocumentsAreUploadedToS3ListedAndDeleted()
        {
            using (var host = new TestHost())
            {
                // An S3 client used to check the stored object directly, in the
                // "contractmanager-tests" bucket.
                var s3 = TestHost.S3();
                host.Login();
                // A second folder receives an upload too, so that folder 1's list is shown to
                // leave it out.
                host.Sql(Program + "INSERT INTO ProgramFolders (Id, Name, Program_Id, IsActive) VALUES (1, 'Docs', 1, 1), (2, 'Other', 1, 1);");
                var first = host.Upload("api/programFolders/1/upload", "report.pdf", new byte[1536]);
                host.Upload("api/programFolders/1/upload", "notes.txt", new byte[10]);
                host.Upload("api/programFolders/2/upload", "other.txt", new byte[10]);
                // The upload's "url" is the object key. The stored object has all 1536 bytes.
                Assert.Equal(1536, s3.GetObjectMetadata("contractmanager-tests", (string)first["url"]).ContentLength);

                var list = host.Get("api/documents?folderId=1");
                // Only folder 1's two documents are listed, ordered by name. The name and docType
                // fields together give back each uploaded file name.
                Assert.Equal(new[] { "notes.txt", "report.pdf" }, list["data"].Select(d => (string)d["name"] + (string)d["docType"]));
                // 1536 bytes is 1.5 KB, which is answered as a sizeInKb of 2.
                Assert.Equal(2m, (decimal)list["data"][1]["sizeInKb"]);

                Assert.Equal((int)first["id"], (int)host.Post("api/documents/" + first["id"] + "/delete")["id"]);
            }
        }

        [Fact]
        public void ProgramContactLookUpsListActiveRowsMatchingTheName()
        {
            using (var host = new TestHost())
            {
                host.Login();
                // Each of the five tables gets three active rows and one inactive row.
                var lists = new[] { "PrimeContractors", "AwardingOffices", "AwardingAgencies", "DepartmentOfRecordsCoordinators", "InventoriedBies" };
                foreach (var table in lists)
                    host.Sql($"INSERT INTO {table} (Name, IsActive) VALUES ('Acme East', 1), ('Zenith', 1), ('ACME West', 1), ('Acme Old', 0);");
                // These routes pair, in order, with the tables above.
                foreach (var route in new[] { "primeContractors", "awardingOffices", "awardingAgencies", "departmentOfRecordsCoordinatores", "inventoriedBies" })
                {
                    // The name filter ignores case, so "acme" matches "Acme East" and "ACME West".
                    // It skips the inactive "Acme Old".
                    Assert.Equal(new[] { "Acme East", "ACME West" }, host.Get("api/programContacts/" + route + "?name=acme")["data"].Select(e => (string)e["name"]));
                    Assert.Equal("Zenith", (string)host.Get("api/programContacts/" + route + "?name=zen")["data"].Single()["name"]);
                    // With no name filter, the count covers all three active rows and not the
                    // inactive one.
                    Assert.Equal(3, (int)host.Get("api/programContacts/" + route)["totalRecords"]);
                }
            }
        }

        [Fact]
        public void SoftDeletedRecordsAreNoLongerListed()
        {
            using (var host = new TestHost())
            {
                host.Login();
                // Folder 2 is a sub-folder of folder 1 with no program of its own. The document
                // sits in folder 2, and the order has one modification.
                host.Sql(Program + @"INSERT INTO Orders (Id, OrderNo, Program_Id, IsActive) VALUES (1, '1', 1, 1);
                    INSERT INTO OrderModifications (Id, ModificationNo, Order_Id, IsActive) VALUES (1, '1', 1, 1);
                    INSERT INTO PerformancePlaces (Id, Name, IsActive) VALUES (1, 'Denver', 1);
                    INSERT INTO ProgramFolders (Id, Name, Program_Id, Parent_Id, IsActive) VALUES (1, 'Docs', 1, NULL, 1), (2, 'Sub', NULL, 1, 1);
                    INSERT INTO Documents (Id, Name, SizeInKb, Folder_Id, Program_Id, DateCreated, IsActive) VALUES (1, 'a', 1, 2, 1, '2024-01-01', 1);");
                host.Post("api/orders/1/delete");
                host.Post("api/performancePlaces/1/delete");
                // Only the order, the place and the top folder are deleted directly.
                host.Post("api/programFolders/1/delete");

                // Every list is empty, even for rows that were not deleted directly: the order's
                // modification, the sub-folder and its document.
                foreach (var url in new[] { "api/orders?programId=1", "api/orderModifications?programId=1", "api/performancePlaces", "api/programFolders?programId=1", "api/programFolders?parentFolderId=1", "api/documents?folderId=2" })
                    Assert.Equal(0, (int)host.Get(url)["totalRecords"]);
                // All 6 rows (1 order, 1 modification, 1 place, 2 folders, 1 document) are still
                // in the tables, so the deletes only hide the rows. COUNT comes back as a long.
                Assert.Equal(6L, host.Scalar("SELECT (SELECT COUNT(*) FROM Orders) + (SELECT COUNT(*) FROM OrderModifications) + (SELECT COUNT(*) FROM PerformancePlaces) + (SELECT COUNT(*) FROM ProgramFolders) + (SELECT COUNT(*) FROM Documents)"));
            }
        }
    }
}
