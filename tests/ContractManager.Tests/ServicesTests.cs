/*
 * Exercises the validators, the detailed program report, the exporters and document upload by
 * resolving them from the shared Unity container instead of calling them over HTTP. SignedIn
 * builds a host, adds the Rows script and sets the current user context to the admin, which these
 * services read instead of a login token. Expect resolves the validator for the model type and
 * runs it for an operation name. It then compares the failure codes, in order, with the ones
 * given; passing no codes means the model must pass.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using ContractManager.Api;
using ContractManager.Contract.Common;
using ContractManager.Contract.Exporters;
using ContractManager.Contract.Models;
using ContractManager.Contract.QueryFilters;
using ContractManager.Contract.Services;
using ContractManager.Entities.Common;
using ContractManager.Utilities.Exceptions;
using iTextSharp.text.pdf;
using Unity;
using Xunit;

namespace ContractManager.Tests
{
    /// <summary>The validators and DocumentService as UnityConfig wires them, called directly.</summary>
    public class ServicesTests
    {
        // Program 2 is inactive; folder 2 is nested in folder 1, folder 3 belongs to program 2; order 2 is inactive.
        private const string Rows = @"
INSERT INTO Programs (Id, Name, DateCreated, IsActive) VALUES (1, 'Alpha', '2024-01-01 00:00:00', 1), (2, 'Old', '2024-01-01 00:00:00', 0);
INSERT INTO ProgramFolders (Id, Name, Program_Id, Parent_Id, IsActive) VALUES (1, 'Docs', 1, NULL, 1), (2, 'Sub', NULL, 1, 1), (3, 'Gone', 2, NULL, 1);
INSERT INTO Orders (Id, OrderNo, Program_Id, IsActive) VALUES (1, 'O-1', 1, 1), (2, 'O-2', 1, 0);
INSERT INTO OrderModifications (Id, ModificationNo, Order_Id, IsActive) VALUES (1, 'M-1', 1, 1);";

        /// <summary>
        /// The host is created before the rows are inserted, because its constructor builds the
        /// database from the schema and seed scripts.
        /// </summary>
        private static TestHost SignedIn()
        {
            var host = new TestHost();
            host.Sql(Rows);
            Context.SetContextByUserId(TestHost.AdminName);
            return host;
        }

        private static void Expect<T>(T model, string operation, params string[] failures) =>
            Assert.Equal(failures, UnityConfig.GetConfiguredContainer().Resolve<IValidator<T>>().Evaluate(model, operation).FailureCodes);

        [Fact]
        public void ProgramValidator()
        {
            using (SignedIn())
            {
                Expect(new ProgramModel { Name = "" }, "create", "Program name is required");
                // ALPHA clashes with the existing Alpha regardless of case, while an update of
                // program 1 may keep its own name.
                Expect(new ProgramModel { Name = "ALPHA" }, "create", "Program name is already in use");
                // An affiliation with no program, or with a program of id 0, is rejected. Program
                // 2 is accepted as an affiliation even though it is inactive.
                Expect(new ProgramModel { Id = 1, Name = "Alpha", AffiliatedPrograms = new List<AffiliatedProgramModel> { new AffiliatedProgramModel() } }, "update", "Affiliated program is required");
                Expect(new ProgramModel { Name = "Beta", AffiliatedPrograms = new List<AffiliatedProgramModel> { new AffiliatedProgramModel { AffiliatedProgram = new ProgramSummaryModel() } } }, "create", "Affiliated program is required");
                Expect(new ProgramModel { Id = 1, Name = "Alpha", AffiliatedPrograms = new List<AffiliatedProgramModel> { new AffiliatedProgramModel { AffiliatedProgram = new ProgramSummaryModel { Id = 2 } } } }, "update");
            }
        }

        [Fact]
        public void OrderValidator()
        {
            using (SignedIn())
            {
                // The empty model yields both codes, with the program code first.
                Expect(new OrderModel { OrderNo = "" }, "create", "Program is required", "Order name is required");
                // Program 2 exists but is inactive, so it counts as not found.
                Expect(new OrderModel { OrderNo = "X", Program = new ProgramSummaryModel { Id = 2 } }, "create", "Program not found");
                // o-1 clashes with O-1 regardless of case. Later, O-2 is free because that order
                // is inactive.
                Expect(new OrderModel { OrderNo = "o-1", Program = new ProgramSummaryModel { Id = 1 } }, "create", "Order name is already in use");
                Expect(new OrderModel { Id = 1, OrderNo = "O-1", Program = new ProgramSummaryModel { Id = 1 } }, "update");
                Expect(new OrderModel { OrderNo = "O-2", Program = new ProgramSummaryModel { Id = 1 } }, "create");
            }
        }

        [Fact]
        public void OrderModificationValidator()
        {
            using (SignedIn())
            {
                Expect(new OrderModificationModel { ModificationNo = "" }, "create", "Order is required", "Modification name is required");
                // An order with id 0 counts as missing, and the inactive order 2 counts as not
                // found.
                Expect(new OrderModificationModel { ModificationNo = "M", Order = new OrderModel() }, "create", "Order is required");
                Expect(new OrderModificationModel { ModificationNo = "M", Order = new OrderModel { Id = 2 } }, "create", "Order not found");
                Expect(new OrderModificationModel { ModificationNo = "m-1", Order = new OrderModel { Id = 1 } }, "create", "Modification name is already in use");
                Expect(new OrderModificationModel { Id = 1, ModificationNo = "M-1", Order = new OrderModel { Id = 1 } }, "update");
            }
        }

        [Fact]
        public void ProgramFolderValidator()
        {
            using (SignedIn())
            {
                // A folder needs a program or a parent folder; with neither, both codes come back.
                Expect(new ProgramFolderModel { Name = "" }, "create", "Name is required", "Parent is required");
                Expect(new ProgramFolderModel { Name = "A", Program = new GenericIdModel<int> { Id = 2 } }, "create", "Program Not found");
                // Folder 3 is active, but its program is inactive, so it cannot be a parent.
                // Folder 2 has no program of its own and is accepted.
                Expect(new ProgramFolderModel { Name = "A", ParentId = 3 }, "create", "Parent folder not found");
                Expect(new ProgramFolderModel { Name = "A", ParentId = 2 }, "create");
                // Capitalised operation names are also passed here, and these valid models raise
                // no codes.
                Expect(new ProgramFolderModel { Name = "A", Program = new GenericIdModel<int> { Id = 1 } }, "Create");
                Expect(new ProgramFolderModel { Id = 2, Name = "B" }, "Update");
                // Folder 3 is rejected again because it belongs to the inactive program 2.
                Expect(new ProgramFolderModel { Id = 3, Name = "B" }, "update", "Folder not found");
            }
        }

        [Fact]
        public void UserValidatior()
        {
            using (SignedIn())
            {
                Expect(new UserModel { UserName = "" }, "create", "Contact details are required", "User name is required");
                // The email code comes before the user-name code. ADMIN clashes with the seeded
                // admin regardless of case.
                Expect(new UserModel { UserName = "ADMIN", Contact = new ContactModel { Email = "" } }, "create", "Email is required", "User name is already in use");
                // A display name with the address in angle brackets is not accepted as an email.
                Expect(new UserModel { UserName = "bob", Contact = new ContactModel { Email = "Bob <bob@example.com>" } }, "create", "Email address is invalid");
                Expect(new UserModel { Id = 1, UserName = "admin", Contact = new ContactModel { Email = "admin@example.com" } }, "update");
            }
        }

        [Fact]
        public void ContactValidator()
        {
            using (SignedIn())
            {
                // The phone code names the contact by first and last name. The next cases show
                // that a plus, spaces, parentheses and dashes are allowed, and that empty email
                // and phone pass.
                Expect(new ContactModel { FirstName = "Ann", LastName = "Lee", Email = "ann at example", Phone = "555-12a" }, "create",
                    "Email address is invalid", "Phone number is not valid for user Ann Lee");
                Expect(new ContactModel { Email = "ann@example.com", Phone = "+1 (555) 123-4567" }, "create");
                Expect(new ContactModel(), "update");
            }
        }

        [Fact]
        public void DetailedReportTakesTheLatestModificationElseTheLatestOrder()
        {
            using (var host = SignedIn())
            {
                // Order 1's modifications with ids 1, 2 and 3 are dated January, March and
                // February. The latest by date is therefore M-2, not the highest id. Program 3 has
                // orders only, and O-4 is the latest.
                host.Sql(@"UPDATE OrderModifications SET DateModified = '2024-01-01' WHERE Id = 1;
INSERT INTO OrderModifications (Id, ModificationNo, Order_Id, IsActive, DateModified) VALUES (2, 'M-2', 1, 1, '2024-03-01'), (3, 'M-3', 1, 1, '2024-02-01');
INSERT INTO Programs (Id, Name, DateCreated, IsActive) VALUES (3, 'Gamma', '2024-01-01 00:00:00', 1);
INSERT INTO Orders (Id, OrderNo, Program_Id, IsActive, DateModified) VALUES (3, 'O-3', 3, 1, '2024-01-01'), (4, 'O-4', 3, 1, '2024-03-01'), (5, 'O-5', 3, 1, '2024-02-01');");
                var service = UnityConfig.GetConfiguredContainer().Resolve<IProgramReportService>();
                Assert.Equal("M-2", service.DetailedReport(1).RecentOrderModification.ModificationNo);
                Assert.Equal("O-4", service.DetailedReport(3).RecentOrder.OrderNo);
            }
        }

        [Fact]
        public void ExportersReturnAReportTheCallerCanRead()
        {
            using (SignedIn())
            {
                var container = UnityConfig.GetConfiguredContainer();
                string name;
                // The name out parameter is overwritten by each export and is not checked.
                var pdfs = new[] { container.Resolve<IProgramPdfExporter>().Export(1, out name), container.Resolve<IOrderPdfExporter>().Export(1, out name),
                    container.Resolve<IProgramOrderModificationsReportExporter>().Export(new OrderModificationQueryFilter { ProgramId = 1 }, out name) };
                // Each PDF must begin with the %PDF marker.
                foreach (var pdf in pdfs)
                    Assert.Equal("%PDF", Encoding.ASCII.GetString(pdf.ToArray(), 0, 4));
                var workbooks = new[] { container.Resolve<IUsersExporter>().Export(new UserQueryFilter()), container.Resolve<IOrderReportExporter>().Export(1),
                    container.Resolve<IProgramFinancialReportExporter>().Export(new ProgramFinancialReportQueryFilter()),
                    container.Resolve<IPhysicalCompletedReportExporter>().Export(new PhysicalCompletedReportQueryFilter()),
                    container.Resolve<IProgramAggregateReportExporter>().Export(new ProgramAggregateReportQueryFilter { ReportName = "phase" }),
                    container.Resolve<IProgramAggregateReportExporter>().Export(new ProgramAggregateReportQueryFilter { ReportName = "terms" }) };
                // Each workbook stream must open with the same four bytes, read here as one
                // little-endian integer.
                foreach (var workbook in workbooks)
                    Assert.Equal(0xE011CFD0u, new BinaryReader(workbook).ReadUInt32());

                // The brief's footer reads "Page #n of" the real page count.
                var reader = new PdfReader(pdfs[0].ToArray());
                // Every indirect object is loaded, only form XObject streams are kept, and their
                // content is read as ASCII text.
                var counts = Enumerable.Range(1, reader.XrefSize - 1).Select(reader.GetPdfObject).OfType<PrStream>()
                    .Where(stream => PdfName.Form.Equals(stream.Get(PdfName.Subtype))).Select(stream => Encoding.ASCII.GetString(PdfReader.GetStreamBytes(stream)));
                // The count appears as a text operand, so for a three-page brief one form holds
                // (3)Tj.
                Assert.Contains(counts, text => text.Contains("(" + reader.NumberOfPages + ")Tj"));
            }
        }

        [Fact]
        public void DocumentCreateStoresTheFileInS3UnderTheKeyOfItsRow()
        {
            using (var host = SignedIn())
            {
                var service = UnityConfig.GetConfiguredContainer().Resolve<IDocumentService>();
                var s3 = TestHost.S3();
                // A fixed seed makes the random file bytes the same on every run.
                var random = new Random(5);
                // A small file goes through PutObject, one over 5 MiB through the multipart upload.
                foreach (var size in new[] { 1536, 5 * 1024 * 1024 + 1000 })
                {
                    var bytes = new byte[size];
                    random.NextBytes(bytes);
                    // Folder 2 sits under folder 1 of the active program Alpha. The row's Url
                    // column holds the S3 key, and the object read back from the bucket must equal
                    // the bytes sent.
                    var id = service.Create(2, TestHost.PostedFile("report.pdf", bytes)).Id;
                    var key = (string)host.Scalar("SELECT Url FROM Documents WHERE Id = " + id);
                    using (var stored = new MemoryStream())
                    {
                        s3.GetObject("contractmanager-tests", key).ResponseStream.CopyTo(stored);
                        Assert.Equal(bytes, stored.ToArray());
                    }
                }
                // Folder 3 belongs to the inactive program 2, so Create throws a RuleViolation
                // instead of storing the file.
                Assert.Equal("Folder not found", Assert.Throws<RuleViolation>(() => service.Create(3, TestHost.PostedFile("x.txt", new byte[1]))).Message);
            }
        }
    }
}
