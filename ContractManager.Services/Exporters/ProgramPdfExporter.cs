/*
 * Renders a contract brief for one program as an A4 PDF that is built entirely in memory with
 * iTextSharp. Export asks the injected report service for the program's detailed report and opens
 * a Document bound to a PdfWriter over a MemoryStream. It attaches a page-event object that holds
 * the program number and name, then fills one five-column table whose numbered rows "1." to "26."
 * combine report fields, nested sub-tables and PdfHelper cell builders. Yes/No answers come from
 * tests on the names of the report's procurement regulations and terms, made after upper-casing
 * them. The document must be closed before its bytes are copied into the stream that is returned.
 */
using System;
using ContractManager.Contract.Exporters;
using iTextSharp.text;
using iTextSharp.text.pdf;
using ContractManager.Utilities.Helpers;
using ContractManager.Contract.Services;
using System.IO;
using ContractManager.Contract.Models;
using System.Linq;
using ContractManager.Contract.Models.Program;

namespace ContractManager.Services.Exporters
{
    /// <summary>
    /// Stateless apart from the injected report service, so one instance can export any number of
    /// programs; each Export call creates its own Document, writer and buffer.
    /// </summary>
    public class ProgramPdfExporter : IProgramPdfExporter
    {
        /// <summary>
        /// Source of the detailed program report that supplies every data-driven cell of the brief;
        /// Export reads it once per call.
        /// </summary>
        private readonly IProgramReportService _programReportService;

        /// <summary>
        /// Receives the report service, which the host's dependency setup presumably provides; the
        /// constructor stores it without checking it, so a null service only fails when Export
        /// first calls it.
        /// </summary>
        public ProgramPdfExporter(IProgramReportService programReportService)
        {
            _programReportService = programReportService;
        }

        /// <summary>
        /// Builds the whole brief in memory for one program and returns a copy of what the writer
        /// put in the stream. reportName is set before any PDF work starts, so the caller gets it even if
        /// rendering fails later.
        /// </summary>
        public MemoryStream Export(int id, out string reportName)
        {
            // Every later step reads from this one report object, so the whole brief reflects a
            // single fetch. Export dereferences it at once for the name, and later dereferences
            // ProcurmentRegulations and TermAndConditions without null checks, so those
            // collections must be present on the report.
            var report = _programReportService.DetailedReport(id);
            reportName = $"USFederalContract_{report.Name}";
            // The using block disposes the working buffer when Export leaves, whether by return or
            // by exception; the bytes escape only through the copy made at the end.
            using (MemoryStream outputStream = new MemoryStream())
            {
                // A4 page with margins of 5 points left, 5 right, 30 top and 50 bottom, in
                // iTextSharp's constructor order. These narrow side margins leave most of the page
                // width for the tables.
                Document doc = new Document(PageSize.A4, 5, 5, 30, 50);
                // GetInstance ties the writer to both the document and the buffer. It has to run
                // before doc.Open, because iTextSharp needs a listener attached before the
                // document opens or nothing is written to the stream.
                PdfWriter writer = PdfWriter.GetInstance(doc, outputStream);
                // The footer object gets the program number and name up front, because it receives
                // page events later with no other access to the report.
                var footerEvent = new SetFooter
                {
                    ProgramNumber = report.ProgramNumber,
                    ProgramName = report.Name
                };

                // The page event is attached before doc.Open so the writer raises events for every
                // page, the first included; attaching it after Open could miss the opening page.
                writer.PageEvent = footerEvent;
                // Open must come before any Add call; iTextSharp rejects content added to a
                // document that has not been opened.
                doc.Open();
                // The title sits in its own single-column table, added to the document before the
                // main table, so it appears above the whole brief.
                PdfPTable titleTable = new PdfPTable(1);
                PdfHelper.AddHeading(titleTable, "Contract Brief - Part 1", PdfHelper.Style.BoldItalic);

                doc.Add(titleTable);
                // The main table has five columns: a narrow column for item numbers and four wide
                // ones. Every row below is built so that its colspans add up to five; a short row
                // would leave the table misaligned from that point on.
                PdfPTable table = new PdfPTable(5);
                table.TotalWidth = 420f;
                // SetWidths takes relative widths, so the number column gets 20 of 420 parts and
                // each of the other four columns gets 100 parts, whatever width the table finally
                // takes.
                float[] colWidths = { 20f, 100f, 100f, 100f, 100f };
                table.SpacingBefore = 20.0f;
                table.SpacingAfter = 20.0f;
                table.SetWidths(colWidths);

                // A heading row whose label spans three columns and whose value spans two (3 + 2 =
                // 5), right-aligned so the label sits beside the value.
                PdfHelper.AddHeading(table, "Project Name:", PdfHelper.Style.Bold, 3, PdfHelper.HorizontalAlignment.Right);
                PdfHelper.AddHeading(table, report.Name, PdfHelper.Style.Bold, 2, PdfHelper.HorizontalAlignment.Center);

                PdfHelper.AddHeading(table, "Contract Administrator Name:", PdfHelper.Style.Bold, 3, PdfHelper.HorizontalAlignment.Right);
                PdfHelper.AddHeading(table, report.MainAssignee, PdfHelper.Style.Bold, 2, PdfHelper.HorizontalAlignment.Center);
                // A blank cell spanning all five columns acts as a spacer row between the header
                // block and the numbered items.
                PdfHelper.AddText(table, string.Empty, PdfHelper.Style.Normal, 5, PdfHelper.HorizontalAlignment.Center, null, 15);
                // Item 1 fills one row with five single-column cells: number, label, value, a
                // second label and then the award date from AddDate.
                PdfHelper.AddText(table, "1.", PdfHelper.Style.Normal, 1, PdfHelper.HorizontalAlignment.Center, null, 15);
                PdfHelper.AddText(table, "Contractor Name:", PdfHelper.Style.Normal, 1, PdfHelper.HorizontalAlignment.Center, null, 15);
                PdfHelper.AddText(table, "TBD", PdfHelper.Style.Normal, 1, PdfHelper.HorizontalAlignment.Center, null, 15);
                PdfHelper.AddText(table, "Date Of Award:", PdfHelper.Style.Normal, 1, PdfHelper.HorizontalAlignment.Center, null, 15);
                PdfHelper.AddDate(table, report.AwardDate, 1);
                // Item 2 takes four rows. Each row is number or blank (1), label (1) and value
                // (3), so every row totals five columns.
                PdfHelper.AddText(table, "2.", PdfHelper.Style.Normal, 1, PdfHelper.HorizontalAlignment.Center, null, 15);
                PdfHelper.AddText(table, "Prime Contract #:", PdfHelper.Style.Normal, 1, PdfHelper.HorizontalAlignment.Center, null, 15);
                PdfHelper.AddText(table, report.PrimeContractNumber, PdfHelper.Style.Normal, 3, PdfHelper.HorizontalAlignment.Center, null, 15);
                // The empty first cell keeps the continuation rows of item 2 aligned under its
                // label column, with no repeated number.
                PdfHelper.AddText(table, string.Empty, PdfHelper.Style.Normal, 1, PdfHelper.HorizontalAlignment.Center, null, 15);
                PdfHelper.AddText(table, "Sub Contract #:", PdfHelper.Style.Normal, 1, PdfHelper.HorizontalAlignment.Center, null, 15);
                PdfHelper.AddText(table, report.SubContractNumber, PdfHelper.Style.Normal, 3, PdfHelper.HorizontalAlignment.Center, null, 15);
                PdfHelper.AddText(table, string.Empty, PdfHelper.Style.Normal, 1, PdfHelper.HorizontalAlignment.Center, null, 15);
                PdfHelper.AddText(table, "Contractor Job #:", PdfHelper.Style.Normal, 1, PdfHelper.HorizontalAlignment.Center, null, 15);
                PdfHelper.AddText(table, "TBD", PdfHelper.Style.Normal, 3, PdfHelper.HorizontalAlignment.Center, null, 15);
                PdfHelper.AddText(table, string.Empty, PdfHelper.Style.Normal, 1, PdfHelper.HorizontalAlignment.Center, null, 15);
                PdfHelper.AddText(table, "Contract ID  :", PdfHelper.Style.Normal, 1, PdfHelper.HorizontalAlignment.Center, null, 15);
                PdfHelper.AddText(table, report.ContractIdNumber, PdfHelper.Style.Normal, 3, PdfHelper.HorizontalAlignment.Center, null, 15);

                // Item 3 puts its number and label in two cells, and the nested briefed-through
                // table fills the remaining three columns of the row.
                PdfHelper.AddText(table, "3.", PdfHelper.Style.Normal, 1, PdfHelper.HorizontalAlignment.Center, null, 15);
                PdfHelper.AddText(table, "Briefed Thorough:", PdfHelper.Style.Normal, 1, PdfHelper.HorizontalAlignment.Center, null, 15);

                // Nested four-column table: one label spanning all four columns, then a header row
                // of four cells, then a value row whose cells line up under those headers one by
                // one.
                PdfPTable briefedThroughTable = new PdfPTable(4);
                PdfHelper.AddText(briefedThroughTable, "Briefed Thorough", PdfHelper.Style.Normal, 4, PdfHelper.HorizontalAlignment.Left, null, 15);
                PdfHelper.AddText(briefedThroughTable, "DOTO Number", PdfHelper.Style.Normal, 1, PdfHelper.HorizontalAlignment.Center, null, 15);
                PdfHelper.AddText(briefedThroughTable, "DOTO Effective Date", PdfHelper.Style.Normal, 1, PdfHelper.HorizontalAlignment.Center, null, 15);
                PdfHelper.AddText(briefedThroughTable, "MOD Number", PdfHelper.Style.Normal, 1, PdfHelper.HorizontalAlignment.Center, null, 15);
                PdfHelper.AddText(briefedThroughTable, "MOD Effective Date", PdfHelper.Style.Normal, 1, PdfHelper.HorizontalAlignment.Center, null, 15);
                // When a recent modification exists, the order number comes from that
                // modification's parent order; otherwise it comes from the recent order, and the
                // ?. yields null if there is neither.
                PdfHelper.AddText(briefedThroughTable, report.RecentOrderModification != null ? report.RecentOrderModification.Order.OrderNo : report.RecentOrder?.OrderNo, PdfHelper.Style.Normal, 1, PdfHelper.HorizontalAlignment.Center, null, 15);
                // The date follows the same choice as the order number on the line above, so the
                // number and the date always describe the same order. Keep the two conditions
                // identical if either one changes.
                PdfHelper.AddDate(briefedThroughTable, report.RecentOrderModification != null ? report.RecentOrderModification.Order.EffactiveDate : report.RecentOrder?.EffactiveDate, 1);
                // The modification columns draw only on the recent modification; when it is null,
                // both the number and the date passed on are null.
                PdfHelper.AddText(briefedThroughTable, report.RecentOrderModification?.ModificationNo, PdfHelper.Style.Normal, 1, PdfHelper.HorizontalAlignment.Center, null, 15);
                PdfHelper.AddDate(briefedThroughTable, report.RecentOrderModification?.EffactiveDate, 1);
                // Colspan 3 completes the item 3 row after its number and label cells (1 + 1 + 3 =
                // 5).
                table.AddCell(new PdfPCell(briefedThroughTable) { Colspan = 3 });
                PdfHelper.AddText(table, "4.", PdfHelper.Style.Normal, 1, PdfHelper.HorizontalAlignment.Center, null, 15);
                PdfHelper.AddText(table, "Contract Type:", PdfHelper.Style.Normal, 1, PdfHelper.HorizontalAlignment.Center, null, 15);
                PdfHelper.AddText(table, report.ContractType, PdfHelper.Style.Normal, 3, PdfHelper.HorizontalAlignment.Center, null, 15);
                // Item 5 has no separate label cell; its number is followed directly by the
                // estimates table spanning the other four columns.
                PdfHelper.AddText(table, "5.", PdfHelper.Style.Normal, 1, PdfHelper.HorizontalAlignment.Center, null, 15);
                // Four label/value rows, each a label in one column and a formatted currency value
                // across three (1 + 3 = 4).
                PdfPTable estimatesTable = new PdfPTable(4);
                PdfHelper.AddText(estimatesTable, "Estimated Cost:", PdfHelper.Style.Normal, 1, PdfHelper.HorizontalAlignment.Center, null, 15);
                PdfHelper.AddText(estimatesTable, PropertyHelper.FormatCurrency(report.EstimatedCost), PdfHelper.Style.Normal, 3, PdfHelper.HorizontalAlignment.Center, null, 15);
                PdfHelper.AddText(estimatesTable, "Estimated Fee", PdfHelper.Style.Normal, 1, PdfHelper.HorizontalAlignment.Center, null, 15);
                PdfHelper.AddText(estimatesTable, PropertyHelper.FormatCurrency(report.EstimatedFee), PdfHelper.Style.Normal, 3, PdfHelper.HorizontalAlignment.Center, null, 15);
                PdfHelper.AddText(estimatesTable, "Estimated Fixed/NTE Amount:", PdfHelper.Style.Normal, 1, PdfHelper.HorizontalAlignment.Center, null, 15);
                PdfHelper.AddText(estimatesTable, PropertyHelper.FormatCurrency(report.EstimatedFixed), PdfHelper.Style.Normal, 3, PdfHelper.HorizontalAlignment.Center, null, 15);
                PdfHelper.AddText(estimatesTable, "Total Price:", PdfHelper.Style.Normal, 1, PdfHelper.HorizontalAlignment.Center, null, 15);
                PdfHelper.AddText(estimatesTable, PropertyHelper.FormatCurrency(report.TotalPrice), PdfHelper.Style.Normal, 3, PdfHelper.HorizontalAlignment.Center, null, 15);
                // Colspan 4 fills the item 5 row after its number cell (1 + 4 = 5).
                table.AddCell(new PdfPCell(estimatesTable) { Colspan = 4 });

                PdfHelper.AddText(table, "6.", PdfHelper.Style.Normal, 1, PdfHelper.HorizontalAlignment.Center, null, 15);
                PdfHelper.AddText(table, "Period of Performance:", PdfHelper.Style.Normal, 1, PdfHelper.HorizontalAlignment.Center, null, 15);

                // Five-column nested table in which the empty middle column separates start from
                // end. The header row and the date row both split as 2 + 1 + 2, so each date sits
                // under its own label.
                PdfPTable periodOfPerformanceTable = new PdfPTable(5);
                PdfHelper.AddText(periodOfPerformanceTable, "MaxTerm Start Date", PdfHelper.Style.Normal, 2, PdfHelper.HorizontalAlignment.Center, null, 15);
                PdfHelper.AddText(periodOfPerformanceTable, string.Empty, PdfHelper.Style.Normal, 1, PdfHelper.HorizontalAlignment.Center, null, 15);
                PdfHelper.AddText(periodOfPerformanceTable, "MaxTerm End Date", PdfHelper.Style.Normal, 2, PdfHelper.HorizontalAlignment.Center, null, 15);
                PdfHelper.AddDate(periodOfPerformanceTable, report.MaxTermStartDate, 2);
                PdfHelper.AddText(periodOfPerformanceTable, string.Empty, PdfHelper.Style.Normal, 1, PdfHelper.HorizontalAlignment.Center, null, 15);
                PdfHelper.AddDate(periodOfPerformanceTable, report.MaxTermEndDate, 2);
                // Colspan 3 completes item 6 after its number and label cells.
                table.AddCell(new PdfPCell(periodOfPerformanceTable) { Colspan = 3 });

                // Items 7 and 8 use the standard row of number (1), label (1) and value (3); the
                // continuation rows of item 8 start with a blank number cell.
                PdfHelper.AddText(table, "7.", PdfHelper.Style.Normal, 1, PdfHelper.HorizontalAlignment.Center, null, 15);
                PdfHelper.AddText(table, "Is this a Sub Contract:", PdfHelper.Style.Normal, 1, PdfHelper.HorizontalAlignment.Center, null, 15);
                PdfHelper.AddText(table, report.IfSubContract, PdfHelper.Style.Normal, 3, PdfHelper.HorizontalAlignment.Center, null, 15);

                PdfHelper.AddText(table, "8.", PdfHelper.Style.Normal, 1, PdfHelper.HorizontalAlignment.Center, null, 15);
                PdfHelper.AddText(table, "Prime Contractor Name:", PdfHelper.Style.Normal, 1, PdfHelper.HorizontalAlignment.Center, null, 15);
                // The ?. passes null as the value when the report has no prime contractor, rather
                // than throwing.
                PdfHelper.AddText(table, report.PrimeContractor?.Name, PdfHelper.Style.Normal, 3, PdfHelper.HorizontalAlignment.Center, null, 15);
                PdfHelper.AddText(table, string.Empty, PdfHelper.Style.Normal, 1, PdfHelper.HorizontalAlignment.Center, null, 15);
                PdfHelper.AddText(table, "Prime Contract #:", PdfHelper.Style.Normal, 1, PdfHelper.HorizontalAlignment.Center, null, 15);
                PdfHelper.AddText(table, report.PrimeContractNumber, PdfHelper.Style.Normal, 3, PdfHelper.HorizontalAlignment.Center, null, 15);
                // The Point of Contact row of item 8 starts with a blank number and a label; the
                // contact table added below supplies the other three columns.
                PdfHelper.AddText(table, string.Empty, PdfHelper.Style.Normal, 1, PdfHelper.HorizontalAlignment.Center, null, 15);
                PdfHelper.AddText(table, "Point of Contact:", PdfHelper.Style.Normal, 1, PdfHelper.HorizontalAlignment.Center, null, 15);

                // Four-column contact grid: a header row and a value row, each ending in an empty
                // fourth cell so that both rows are complete.
                PdfPTable primeContractorContactTable = new PdfPTable(4);
                PdfHelper.AddText(primeContractorContactTable, "Phone", PdfHelper.Style.Normal, 1, PdfHelper.HorizontalAlignment.Center, null, 15);
                PdfHelper.AddText(primeContractorContactTable, "Company", PdfHelper.Style.Normal, 1, PdfHelper.HorizontalAlignment.Center, null, 15);
                PdfHelper.AddText(primeContractorContactTable, "Address", PdfHelper.Style.Normal, 1, PdfHelper.HorizontalAlignment.Center, null, 15);
                PdfHelper.AddText(primeContractorContactTable, string.Empty, PdfHelper.Style.Normal, 1, PdfHelper.HorizontalAlignment.Center, null, 15);
                PdfHelper.AddText(primeContractorContactTable, "TBD", PdfHelper.Style.Normal, 1, PdfHelper.HorizontalAlignment.Center, null, 15);
                PdfHelper.AddText(primeContractorContactTable, "TBD", PdfHelper.Style.Normal, 1, PdfHelper.HorizontalAlignment.Center, null, 15);
                PdfHelper.AddText(primeContractorContactTable, "TBD", PdfHelper.Style.Normal, 1, PdfHelper.HorizontalAlignment.Center, null, 15);
                PdfHelper.AddText(primeContractorContactTable, string.Empty, PdfHelper.Style.Normal, 1, PdfHelper.HorizontalAlignment.Center, null, 15);
                // Colspan 3 completes the Point of Contact row (1 + 1 + 3 = 5).
                table.AddCell(new PdfPCell(primeContractorContactTable) { Colspan = 3 });

                // Another continuation row of item 8, with a blank number cell and the same 1 + 1
                // + 3 split, showing the report's contract type again.
                PdfHelper.AddText(table, string.Empty, PdfHelper.Style.Normal, 1, PdfHelper.HorizontalAlignment.Center, null, 15);
                PdfHelper.AddText(table, "Contract Type:", PdfHelper.Style.Normal, 1, PdfHelper.HorizontalAlignment.Center, null, 15);
                PdfHelper.AddText(table, report.ContractType, PdfHelper.Style.Normal, 3, PdfHelper.HorizontalAlignment.Center, null, 15);

                // Item 9 carries its label inside the nested six-column table rather than in its
                // own column, so the number is followed directly by that table.
                PdfHelper.AddText(table, "9.", PdfHelper.Style.Normal, 1, PdfHelper.HorizontalAlignment.Center, null, 15);
                // Six-column table: the agency row splits 2 + 4, and the contact row splits into a
                // two-column label plus the nested contact grid across four columns.
                PdfPTable acquisitionAgencyTable = new PdfPTable(6);
                PdfHelper.AddText(acquisitionAgencyTable, "Acquisition Agency:", PdfHelper.Style.Normal, 2, PdfHelper.HorizontalAlignment.Center, null, 15);
                PdfHelper.AddText(acquisitionAgencyTable, "TBD", PdfHelper.Style.Normal, 4, PdfHelper.HorizontalAlignment.Center, null, 15);
                PdfHelper.AddText(acquisitionAgencyTable, "Point of Contact:", PdfHelper.Style.Normal, 2, PdfHelper.HorizontalAlignment.Center, null, 15);

                // Same four-column header and value layout as the prime contractor contact grid,
                // each row ending in an empty cell.
                PdfPTable acquisitionAgencyContactTable = new PdfPTable(4);
                PdfHelper.AddText(acquisitionAgencyContactTable, "Phone", PdfHelper.Style.Normal, 1, PdfHelper.HorizontalAlignment.Center, null, 15);
                PdfHelper.AddText(acquisitionAgencyContactTable, "Company", PdfHelper.Style.Normal, 1, PdfHelper.HorizontalAlignment.Center, null, 15);
                PdfHelper.AddText(acquisitionAgencyContactTable, "Address", PdfHelper.Style.Normal, 1, PdfHelper.HorizontalAlignment.Center, null, 15);
                PdfHelper.AddText(acquisitionAgencyContactTable, string.Empty, PdfHelper.Style.Normal, 1, PdfHelper.HorizontalAlignment.Center, null, 15);
                PdfHelper.AddText(acquisitionAgencyContactTable, "TBD", PdfHelper.Style.Normal, 1, PdfHelper.HorizontalAlignment.Center, null, 15);
                PdfHelper.AddText(acquisitionAgencyContactTable, "TBD", PdfHelper.Style.Normal, 1, PdfHelper.HorizontalAlignment.Center, null, 15);
                PdfHelper.AddText(acquisitionAgencyContactTable, "TBD", PdfHelper.Style.Normal, 1, PdfHelper.HorizontalAlignment.Center, null, 15);
                PdfHelper.AddText(acquisitionAgencyContactTable, string.Empty, PdfHelper.Style.Normal, 1, PdfHelper.HorizontalAlignment.Center, null, 15);
                // Colspan 4 fills the row of acquisitionAgencyTable after its two-column "Point of Contact:"
                // label (2 + 4 = 6).
                acquisitionAgencyTable.AddCell(new PdfPCell(acquisitionAgencyContactTable) { Colspan = 4 });
                // Colspan 4 fills the item 9 row after its number cell.
                table.AddCell(new PdfPCell(acquisitionAgencyTable) { Colspan = 4 });

                PdfHelper.AddText(table, "10.", PdfHelper.Style.Normal, 1, PdfHelper.HorizontalAlignment.Center, null, 15);
                // Both rows of item 10 split six columns as 2 + 1 + 1 + 1 + 1: a label, then
                // Phone, Company, Address and an empty cell, with the values in the same positions
                // on the second row.
                PdfPTable administratorContractOfficeTable = new PdfPTable(6);
                PdfHelper.AddText(administratorContractOfficeTable, "Administrator Contract Office:", PdfHelper.Style.Normal, 2, PdfHelper.HorizontalAlignment.Center, null, 15);
                PdfHelper.AddText(administratorContractOfficeTable, "Phone", PdfHelper.Style.Normal, 1, PdfHelper.HorizontalAlignment.Center, null, 15);
                PdfHelper.AddText(administratorContractOfficeTable, "Company", PdfHelper.Style.Normal, 1, PdfHelper.HorizontalAlignment.Center, null, 15);
                PdfHelper.AddText(administratorContractOfficeTable, "Address", PdfHelper.Style.Normal, 1, PdfHelper.HorizontalAlignment.Center, null, 15);
                PdfHelper.AddText(administratorContractOfficeTable, string.Empty, PdfHelper.Style.Normal, 1, PdfHelper.HorizontalAlignment.Center, null, 15);
                PdfHelper.AddText(administratorContractOfficeTable, "Point of Contact:", PdfHelper.Style.Normal, 2, PdfHelper.HorizontalAlignment.Center, null, 15);
                PdfHelper.AddText(administratorContractOfficeTable, "TBD", PdfHelper.Style.Normal, 1, PdfHelper.HorizontalAlignment.Center, null, 15);
                PdfHelper.AddText(administratorContractOfficeTable, "TBD", PdfHelper.Style.Normal, 1, PdfHelper.HorizontalAlignment.Center, null, 15);
                PdfHelper.AddText(administratorContractOfficeTable, "TBD", PdfHelper.Style.Normal, 1, PdfHelper.HorizontalAlignment.Center, null, 15);
                PdfHelper.AddText(administratorContractOfficeTable, string.Empty, PdfHelper.Style.Normal, 1, PdfHelper.HorizontalAlignment.Center, null, 15);
                // Colspan 4 completes the item 10 row after its number.
                table.AddCell(new PdfPCell(administratorContractOfficeTable) { Colspan = 4 });
                PdfHelper.AddText(table, "11.", PdfHelper.Style.Normal, 1, PdfHelper.HorizontalAlignment.Center, null, 15);
                PdfHelper.AddText(table, "Procurement Regulations:", PdfHelper.Style.Normal, 1, PdfHelper.HorizontalAlignment.Center, null, 15);

                // Four-column grid that puts regulation names over Yes/No answers, each answer
                // directly under its own name.
                PdfPTable procurementRegulationsTable = new PdfPTable(4);
                PdfHelper.AddText(procurementRegulationsTable, "FAR", PdfHelper.Style.Normal, 1, PdfHelper.HorizontalAlignment.Center, null, 15);
                PdfHelper.AddText(procurementRegulationsTable, "DFAR", PdfHelper.Style.Normal, 1, PdfHelper.HorizontalAlignment.Center, null, 15);
                PdfHelper.AddText(procurementRegulationsTable, "NASA", PdfHelper.Style.Normal, 1, PdfHelper.HorizontalAlignment.Center, null, 15);
                PdfHelper.AddText(procurementRegulationsTable, "Other", PdfHelper.Style.Normal, 1, PdfHelper.HorizontalAlignment.Center, null, 15);
                // The regulation name is upper-cased and compared for equality with "FAR", so
                // "far" or "Far" match but a longer name such as "FAR Part 15" does not. An empty
                // collection gives "No". A regulation whose Regulation or Name is null would throw
                // here.
                PdfHelper.AddText(procurementRegulationsTable, report.ProcurmentRegulations.Any(p => p.Regulation.Name.ToUpper().Equals("FAR")) ? "Yes" : "No", PdfHelper.Style.Normal, 1, PdfHelper.HorizontalAlignment.Center, null, 15);
                // Either of two upper-case spellings counts as a match for this column.
                PdfHelper.AddText(procurementRegulationsTable, report.ProcurmentRegulations.Any(p => p.Regulation.Name.ToUpper().Equals("DFAR") || p.Regulation.Name.ToUpper().Equals("DFARS")) ? "Yes" : "No", PdfHelper.Style.Normal, 1, PdfHelper.HorizontalAlignment.Center, null, 15);
                PdfHelper.AddText(procurementRegulationsTable, report.ProcurmentRegulations.Any(p => p.Regulation.Name.ToUpper().Equals("NASA")) ? "Yes" : "No", PdfHelper.Style.Normal, 1, PdfHelper.HorizontalAlignment.Center, null, 15);
                PdfHelper.AddText(procurementRegulationsTable, report.ProcurmentRegulations.Any(p => p.Regulation.Name.ToUpper().Equals("OTHER")) ? "Yes" : "No", PdfHelper.Style.Normal, 1, PdfHelper.HorizontalAlignment.Center, null, 15);
                // Colspan 3 completes the item 11 row after its number and label.
                table.AddCell(new PdfPCell(procurementRegulationsTable) { Colspan = 3 });

                // Item 12 takes two rows. This one splits as number (1), title (2) and instruction
                // (2), which gives the full five columns.
                PdfHelper.AddText(table, "12.", PdfHelper.Style.Normal, 1, PdfHelper.HorizontalAlignment.Center, null, 15);
                PdfHelper.AddText(table, "Cost Accounting Standards(CAS)", PdfHelper.Style.Normal, 2, PdfHelper.HorizontalAlignment.Center, null, 15);
                PdfHelper.AddText(table, "Identify the CAS Clauses Contained in the Contract", PdfHelper.Style.Normal, 2, PdfHelper.HorizontalAlignment.Center, null, 15);
                // An empty number cell starts the second row of item 12, so that the clause grid
                // lines up under the first row's text.
                PdfHelper.AddText(table, string.Empty, PdfHelper.Style.Normal, 1, PdfHelper.HorizontalAlignment.Center, null, 15);
                // Six clause labels in the first row and six Yes/No answers in the second;
                // position i of the answer row belongs to label i.
                PdfPTable casClausesTable = new PdfPTable(6);
                PdfHelper.AddText(casClausesTable, "FAR 52.230-1", PdfHelper.Style.Normal, 1, PdfHelper.HorizontalAlignment.Center, null, 15);
                PdfHelper.AddText(casClausesTable, "FAR 52.230-2", PdfHelper.Style.Normal, 1, PdfHelper.HorizontalAlignment.Center, null, 15);
                PdfHelper.AddText(casClausesTable, "FAR 52.230-3", PdfHelper.Style.Normal, 1, PdfHelper.HorizontalAlignment.Center, null, 15);
                PdfHelper.AddText(casClausesTable, "FAR 52.230-4", PdfHelper.Style.Normal, 1, PdfHelper.HorizontalAlignment.Center, null, 15);
                PdfHelper.AddText(casClausesTable, "FAR 52.230-5", PdfHelper.Style.Normal, 1, PdfHelper.HorizontalAlignment.Center, null, 15);
                PdfHelper.AddText(casClausesTable, "FAR 52.230-6", PdfHelper.Style.Normal, 1, PdfHelper.HorizontalAlignment.Center, null, 15);

                // Contains on the upper-cased term name is a substring test, so any term whose
                // name holds the clause text anywhere, with any casing and extra words, counts as
                // "Yes". Every search literal in this method is upper-case because the names are
                // upper-cased first; a literal with lower-case letters would never match.
                PdfHelper.AddText(casClausesTable, report.TermAndConditions.Any(t => t.Term.Name.ToUpper().Contains("FAR 52.230-1")) ? "Yes" : "No", PdfHelper.Style.Normal, 1, PdfHelper.HorizontalAlignment.Center, null, 15);
                PdfHelper.AddText(casClausesTable, report.TermAndConditions.Any(t => t.Term.Name.ToUpper().Contains("FAR 52.230-2")) ? "Yes" : "No", PdfHelper.Style.Normal, 1, PdfHelper.HorizontalAlignment.Center, null, 15);
                PdfHelper.AddText(casClausesTable, report.TermAndConditions.Any(t => t.Term.Name.ToUpper().Contains("FAR 52.230-3")) ? "Yes" : "No", PdfHelper.Style.Normal, 1, PdfHelper.HorizontalAlignment.Center, null, 15);
                PdfHelper.AddText(casClausesTable, report.TermAndConditions.Any(t => t.Term.Name.ToUpper().Contains("FAR 52.230-4")) ? "Yes" : "No", PdfHelper.Style.Normal, 1, PdfHelper.HorizontalAlignment.Center, null, 15);
                PdfHelper.AddText(casClausesTable, report.TermAndConditions.Any(t => t.Term.Name.ToUpper().Contains("FAR 52.230-5")) ? "Yes" : "No", PdfHelper.Style.Normal, 1, PdfHelper.HorizontalAlignment.Center, null, 15);
                PdfHelper.AddText(casClausesTable, report.TermAndConditions.Any(t => t.Term.Name.ToUpper().Contains("FAR 52.230-6")) ? "Yes" : "No", PdfHelper.Style.Normal, 1, PdfHelper.HorizontalAlignment.Center, null, 15);
                // Colspan 4 fills the row after the blank number cell (1 + 4 = 5).
                table.AddCell(new PdfPCell(casClausesTable) { Colspan = 4 });

                // Item 13 is followed directly by an eight-column nested table that carries its
                // own headings.
                PdfHelper.AddText(table, "13.", PdfHelper.Style.Normal, 1, PdfHelper.HorizontalAlignment.Center, null, 15);
                // Eight columns allow a 4 + 4 heading row, then clause rows split 3 + 5 between
                // label and answer.
                PdfPTable tinaClausesTable = new PdfPTable(8);
                PdfHelper.AddText(tinaClausesTable, "Truth in Negotiations Act(TINA)", PdfHelper.Style.Normal, 4, PdfHelper.HorizontalAlignment.Center, null, 15);
                PdfHelper.AddText(tinaClausesTable, "Identify the CAS Clauses Contained in the Contract", PdfHelper.Style.Normal, 4, PdfHelper.HorizontalAlignment.Center, null, 15);
                PdfHelper.AddText(tinaClausesTable, "Truth in Negotiations Act(TINA) Clauses", PdfHelper.Style.Normal, 3, PdfHelper.HorizontalAlignment.Center, null, 15);
                // The empty five-column cell completes the sub-heading row (3 + 5 = 8), and the
                // next line adds a blank full-width spacer row.
                PdfHelper.AddText(tinaClausesTable, "", PdfHelper.Style.Normal, 5, PdfHelper.HorizontalAlignment.Center, null, 15);
                PdfHelper.AddText(tinaClausesTable, string.Empty, PdfHelper.Style.Normal, 8, PdfHelper.HorizontalAlignment.Center, null, 15);
                // Each clause label names two clause numbers, and the test on the next line
                // answers "Yes" if a term name contains either of them.
                PdfHelper.AddText(tinaClausesTable, "FAR 52.215-22(FAR 52.215-10, Effective 10/10/97)", PdfHelper.Style.Normal, 3, PdfHelper.HorizontalAlignment.Center, null, 15);
                PdfHelper.AddText(tinaClausesTable, report.TermAndConditions.Any(t => t.Term.Name.ToUpper().Contains("FAR 52.215-10") || t.Term.Name.ToUpper().Contains("FAR 52.215-22")) ? "Yes" : "No", PdfHelper.Style.Normal, 5, PdfHelper.HorizontalAlignment.Center, null, 15);
                PdfHelper.AddText(tinaClausesTable, "FAR 52.215-23(FAR 52.215-11, Effective 10/10/97)", PdfHelper.Style.Normal, 3, PdfHelper.HorizontalAlignment.Center, null, 15);
                PdfHelper.AddText(tinaClausesTable, report.TermAndConditions.Any(t => t.Term.Name.ToUpper().Contains("FAR 52.215-11") || t.Term.Name.ToUpper().Contains("FAR 52.215-23")) ? "Yes" : "No", PdfHelper.Style.Normal, 5, PdfHelper.HorizontalAlignment.Center, null, 15);
                PdfHelper.AddText(tinaClausesTable, "FAR 52.215-24(FAR 52.215-12, Effective 10/10/97)", PdfHelper.Style.Normal, 3, PdfHelper.HorizontalAlignment.Center, null, 15);
                PdfHelper.AddText(tinaClausesTable, report.TermAndConditions.Any(t => t.Term.Name.ToUpper().Contains("FAR 52.215-12") || t.Term.Name.ToUpper().Contains("FAR 52.215-24")) ? "Yes" : "No", PdfHelper.Style.Normal, 5, PdfHelper.HorizontalAlignment.Center, null, 15);
                PdfHelper.AddText(tinaClausesTable, "FAR 52.215-25(FAR 52.215-13, Effective 10/10/97)", PdfHelper.Style.Normal, 3, PdfHelper.HorizontalAlignment.Center, null, 15);
                PdfHelper.AddText(tinaClausesTable, report.TermAndConditions.Any(t => t.Term.Name.ToUpper().Contains("FAR 52.215-13") || t.Term.Name.ToUpper().Contains("FAR 52.215-25")) ? "Yes" : "No", PdfHelper.Style.Normal, 5, PdfHelper.HorizontalAlignment.Center, null, 15);
                // Colspan 4 fills the item 13 row after its number cell.
                table.AddCell(new PdfPCell(tinaClausesTable) { Colspan = 4 });

                // Item 14 splits as number (1), label (2) and value (2).
                PdfHelper.AddText(table, "14.", PdfHelper.Style.Normal, 1, PdfHelper.HorizontalAlignment.Center, null, 15);
                PdfHelper.AddText(table, "Brief Statement Of Scope Of Work:", PdfHelper.Style.Normal, 2, PdfHelper.HorizontalAlignment.Center, null, 15);
                PdfHelper.AddText(table, "TBD", PdfHelper.Style.Normal, 2, PdfHelper.HorizontalAlignment.Center, null, 15);
                // A bold heading across all five columns starts section B between items 14 and 15;
                // it has no number cell.
                PdfHelper.AddHeading(table, "B. Contract Clauses and Special Provisions", PdfHelper.Style.Bold, 5, PdfHelper.HorizontalAlignment.Center);
                PdfHelper.AddText(table, "15.", PdfHelper.Style.Normal, 1, PdfHelper.HorizontalAlignment.Center, null, 15);

                // Six columns let the title span the full width while the payment and billing
                // cells split 2 + 4 beneath it.
                PdfPTable specialProvisionsTable = new PdfPTable(6);
                PdfHelper.AddText(specialProvisionsTable, "Identify other special provisions/limitation specified in contract", PdfHelper.Style.Normal, 6, PdfHelper.HorizontalAlignment.Center, null, 15);
                // Interpolating null gives an empty string in C#, so a missing payment office
                // renders as the label followed by a lone space instead of throwing.
                PdfHelper.AddText(specialProvisionsTable, $"Payment Office(s):{report.PaymentOffice?.FirstName} {report.PaymentOffice?.LastName}", PdfHelper.Style.Normal, 2, PdfHelper.HorizontalAlignment.Center, null, 40);
                PdfHelper.AddText(specialProvisionsTable, $"Special Billing Provisions:{report.SpecialBillingProvisions}", PdfHelper.Style.Normal, 4, PdfHelper.HorizontalAlignment.Center, null, 40);
                // Colspan 4 completes the item 15 row after its number.
                table.AddCell(new PdfPCell(specialProvisionsTable) { Colspan = 4 });

                // Item 16 is a statement only: its number and one text cell spanning four columns,
                // with no value cell.
                PdfHelper.AddText(table, "16.", PdfHelper.Style.Normal, 1, PdfHelper.HorizontalAlignment.Center, null, 15);
                PdfHelper.AddText(table, "If this is a Time and Material(T&M) or Fixed Unit Price(FUP) contract reference the schedule of negotiated rates.", PdfHelper.Style.Normal, 4, PdfHelper.HorizontalAlignment.Center, null, 15);
                // Item 17 splits as number (1), question (3) and answer (1).
                PdfHelper.AddText(table, "17.", PdfHelper.Style.Normal, 1, PdfHelper.HorizontalAlignment.Center, null, 15);
                PdfHelper.AddText(table, "If this is a cost sharing contract ,identify the terms of cost sharing arrangement.", PdfHelper.Style.Normal, 3, PdfHelper.HorizontalAlignment.Center, null, 15);
                PdfHelper.AddText(table, "TBD", PdfHelper.Style.Normal, 1, PdfHelper.HorizontalAlignment.Center, null, 15);
                PdfHelper.AddText(table, "18.", PdfHelper.Style.Normal, 1, PdfHelper.HorizontalAlignment.Center, null, 15);
                // Four-column block: each question spans three columns with its answer in the
                // fourth. Items 18, 19, 22, 23 and 24 reuse this two-row pattern.
                PdfPTable levelOfEffortTable = new PdfPTable(4);
                PdfHelper.AddText(levelOfEffortTable, "Does the contract contain a level of effort clause?", PdfHelper.Style.Normal, 3, PdfHelper.HorizontalAlignment.Center, null, 15);
                // The answer is "Yes" only when a term name contains this exact upper-case phrase,
                // spelled as written here; any other spelling of the term name gives "No".
                PdfHelper.AddText(levelOfEffortTable, report.TermAndConditions.Any(t => t.Term.Name.ToUpper().Contains("LAVEL OF EFFORT (IDENTIFY LIMITATIONS)")) ? "Yes" : "No", PdfHelper.Style.Normal, 1, PdfHelper.HorizontalAlignment.Center, null, 15);
                PdfHelper.AddText(levelOfEffortTable, "If yes identify the limitation specified in contract.", PdfHelper.Style.Normal, 3, PdfHelper.HorizontalAlignment.Center, null, 15);
                PdfHelper.AddText(levelOfEffortTable, "TBD", PdfHelper.Style.Normal, 1, PdfHelper.HorizontalAlignment.Center, null, 15);
                // Colspan 4 completes the item 18 row after its number cell.
                table.AddCell(new PdfPCell(levelOfEffortTable) { Colspan = 4 });

                PdfHelper.AddText(table, "19.", PdfHelper.Style.Normal, 1, PdfHelper.HorizontalAlignment.Center, null, 15);
                PdfPTable indirectRateCeilingsTable = new PdfPTable(4);
                PdfHelper.AddText(indirectRateCeilingsTable, "Does the contract ceilings on the indirect rates?", PdfHelper.Style.Normal, 3, PdfHelper.HorizontalAlignment.Center, null, 15);
                PdfHelper.AddText(indirectRateCeilingsTable, "TBD", PdfHelper.Style.Normal, 1, PdfHelper.HorizontalAlignment.Center, null, 15);
                PdfHelper.AddText(indirectRateCeilingsTable, "If yes identify the ceilings rates(attach relevant portion of contract).", PdfHelper.Style.Normal, 3, PdfHelper.HorizontalAlignment.Center, null, 15);
                PdfHelper.AddText(indirectRateCeilingsTable, "TBD", PdfHelper.Style.Normal, 1, PdfHelper.HorizontalAlignment.Center, null, 15);
                // Colspan 4 completes the item 19 row; the number was added before the nested
                // table was built.
                table.AddCell(new PdfPCell(indirectRateCeilingsTable) { Colspan = 4 });
                PdfHelper.AddText(table, "20.", PdfHelper.Style.Normal, 1, PdfHelper.HorizontalAlignment.Center, null, 15);

                // Its first row is question (3) and answer (1), and its second row is one clause
                // label spanning all four columns.
                PdfPTable fccomTable = new PdfPTable(4);
                PdfHelper.AddText(fccomTable, "Is facilities Capital cost of Money(FCCOM) allowable on this contract?", PdfHelper.Style.Normal, 3, PdfHelper.HorizontalAlignment.Center, null, 15);
                // Answered from the term and condition names, using the same upper-cased substring
                // test as the other clause checks.
                PdfHelper.AddText(fccomTable, report.TermAndConditions.Any(t => t.Term.Name.ToUpper().Contains("FCCOM ALLOWED")) ? "Yes" : "No", PdfHelper.Style.Normal, 1, PdfHelper.HorizontalAlignment.Center, null, 15);
                PdfHelper.AddText(fccomTable, "FAR 52.215-30(FAR 52.215-16, Effective 10/17/97)", PdfHelper.Style.Normal, 4, PdfHelper.HorizontalAlignment.Center, null, 15);
                table.AddCell(new PdfPCell(fccomTable) { Colspan = 4 });
                PdfHelper.AddText(table, "21.", PdfHelper.Style.Normal, 1, PdfHelper.HorizontalAlignment.Center, null, 15);
                // This block has a single row, question (3) plus answer (1), so it is shorter than
                // the two-row question blocks around it.
                PdfPTable penaltyClauseTable = new PdfPTable(4);
                PdfHelper.AddText(penaltyClauseTable, "Does this contract contain the FAR Penalty Clause(52.242-3)?", PdfHelper.Style.Normal, 3, PdfHelper.HorizontalAlignment.Center, null, 15);
                // The match text includes the clause number in parentheses, so a term name must
                // contain that whole phrase to count.
                PdfHelper.AddText(penaltyClauseTable, report.TermAndConditions.Any(t => t.Term.Name.ToUpper().Contains("FAR PENALTY CLAUSE (52.242-3)")) ? "Yes" : "No", PdfHelper.Style.Normal, 1, PdfHelper.HorizontalAlignment.Center, null, 15);
                table.AddCell(new PdfPCell(penaltyClauseTable) { Colspan = 4 });
                PdfHelper.AddText(table, "22.", PdfHelper.Style.Normal, 1, PdfHelper.HorizontalAlignment.Center, null, 15);
                // Items 22, 23 and 24 each nest a two-row question block and finish with a
                // colspan-4 cell after their number.
                PdfPTable precontractCostsTable = new PdfPTable(4);
                PdfHelper.AddText(precontractCostsTable, "Does the contract contain precontract or cost allow ability restrictions?", PdfHelper.Style.Normal, 3, PdfHelper.HorizontalAlignment.Center, null, 15);
                PdfHelper.AddText(precontractCostsTable, "TBD", PdfHelper.Style.Normal, 1, PdfHelper.HorizontalAlignment.Center, null, 15);
                PdfHelper.AddText(precontractCostsTable, "If yes identify the relevant portions of contract.", PdfHelper.Style.Normal, 3, PdfHelper.HorizontalAlignment.Center, null, 15);
                PdfHelper.AddText(precontractCostsTable, "TBD", PdfHelper.Style.Normal, 1, PdfHelper.HorizontalAlignment.Center, null, 15);
                table.AddCell(new PdfPCell(precontractCostsTable) { Colspan = 4 });
                PdfHelper.AddText(table, "23.", PdfHelper.Style.Normal, 1, PdfHelper.HorizontalAlignment.Center, null, 15);
                PdfPTable overtimeRestrictionsTable = new PdfPTable(4);
                PdfHelper.AddText(overtimeRestrictionsTable, "Does contract contain special overtime restriction requirements?", PdfHelper.Style.Normal, 3, PdfHelper.HorizontalAlignment.Center, null, 15);
                PdfHelper.AddText(overtimeRestrictionsTable, "TBD", PdfHelper.Style.Normal, 1, PdfHelper.HorizontalAlignment.Center, null, 15);
                PdfHelper.AddText(overtimeRestrictionsTable, "If yes identify the relevant portions of contract.", PdfHelper.Style.Normal, 3, PdfHelper.HorizontalAlignment.Center, null, 15);
                PdfHelper.AddText(overtimeRestrictionsTable, "TBD", PdfHelper.Style.Normal, 1, PdfHelper.HorizontalAlignment.Center, null, 15);
                table.AddCell(new PdfPCell(overtimeRestrictionsTable) { Colspan = 4 });
                PdfHelper.AddText(table, "24.", PdfHelper.Style.Normal, 1, PdfHelper.HorizontalAlignment.Center, null, 15);
                PdfPTable subcontractRestrictionsTable = new PdfPTable(4);
                PdfHelper.AddText(subcontractRestrictionsTable, "Does contract contain restriction or special requirements for subcontracts?", PdfHelper.Style.Normal, 3, PdfHelper.HorizontalAlignment.Center, null, 15);
                PdfHelper.AddText(subcontractRestrictionsTable, "TBD", PdfHelper.Style.Normal, 1, PdfHelper.HorizontalAlignment.Center, null, 15);
                PdfHelper.AddText(subcontractRestrictionsTable, "If yes identify the relevant portions of contract.", PdfHelper.Style.Normal, 3, PdfHelper.HorizontalAlignment.Center, null, 15);
                PdfHelper.AddText(subcontractRestrictionsTable, "TBD", PdfHelper.Style.Normal, 1, PdfHelper.HorizontalAlignment.Center, null, 15);
                table.AddCell(new PdfPCell(subcontractRestrictionsTable) { Colspan = 4 });
                // Items 25 and 26 use the flat three-cell split: number (1), question (3) and
                // answer (1).
                PdfHelper.AddText(table, "25.", PdfHelper.Style.Normal, 1, PdfHelper.HorizontalAlignment.Center, null, 15);
                PdfHelper.AddText(table, "Identify any costs made specifically by the terms of contract.", PdfHelper.Style.Normal, 3, PdfHelper.HorizontalAlignment.Center, null, 15);
                PdfHelper.AddText(table, "TBD", PdfHelper.Style.Normal, 1, PdfHelper.HorizontalAlignment.Center, null, 15);
                PdfHelper.AddText(table, "26.", PdfHelper.Style.Normal, 1, PdfHelper.HorizontalAlignment.Center, null, 15);
                PdfHelper.AddText(table, "Identify any profit or fee provisions in the contract.", PdfHelper.Style.Normal, 3, PdfHelper.HorizontalAlignment.Center, null, 15);
                PdfHelper.AddText(table, "TBD", PdfHelper.Style.Normal, 1, PdfHelper.HorizontalAlignment.Center, null, 15);
                // The main table is added once, after every row is in place; iTextSharp then flows
                // it over as many pages as it needs, raising page events for each page.
                doc.Add(table);
                // Closing the document writes the remaining content and the PDF trailer; the bytes
                // in the buffer form a complete file only after this call.
                doc.Close();
                // The writer is closed after the document, which keeps the order iTextSharp
                // expects.
                writer.Close();
                // ToArray still works on a MemoryStream after it has been closed, so the bytes can
                // be copied even if closing the writer also closed the buffer. The new stream
                // wraps that copy at position 0, and it stays usable after the using block
                // disposes outputStream; the caller owns it and should dispose it.
                return new MemoryStream(outputStream.ToArray());
            }
        }
    }
}
