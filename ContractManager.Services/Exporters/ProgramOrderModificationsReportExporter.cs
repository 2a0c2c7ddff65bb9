/*
 * Builds a PDF report of a program's orders and their modifications, and returns it as an
 * in-memory stream along with a suggested report name. Export gets the report model from the
 * injected service. It writes a title block and a program summary on the first page, then one
 * block per order sorted by numeric order number, each with a modification table and order totals,
 * and ends with overall totals summed across all orders. The nested SetFooter page event is
 * attached to the writer before the document opens. It stamps a footer on each page and fills in
 * the total page count only when the document closes.
 */
using System;
using System.IO;
using System.Linq;
using ContractManager.Contract.QueryFilters;
using ContractManager.Contract.Services;
using ContractManager.Utilities.Common;
using ContractManager.Utilities.Helpers;
using iTextSharp.text;
using iTextSharp.text.pdf;

namespace ContractManager.Services.Exporters
{
    public class ProgramOrderModificationsReportExporter : ExcelExporterBase, IProgramOrderModificationsReportExporter
    {
        private readonly IProgramOrderModificationsReportService _service;

        public ProgramOrderModificationsReportExporter(IProgramOrderModificationsReportService service)
        {
            _service = service;
        }

        /// <summary>
        /// Passes the filter straight to the service, builds the whole PDF in one pass and returns
        /// a new stream over the finished bytes, positioned at the start.
        /// </summary>
        public MemoryStream Export(OrderModificationQueryFilter filter, out string reportName)
        {
            var reportModel = _service.Get(filter);

            // For a program named "Alpha" this gives "USFederalContract_Alpha_OrderModifications",
            // with no file extension added.
            reportName = string.Format("USFederalContract_{0}_OrderModifications", reportModel.ProgramName);
            using (var stream = new MemoryStream())
            {
                // The 50-point bottom margin keeps page content clear of the footer lines, which
                // SetFooter draws at 40 and 20 points above the page bottom.
                var doc = new Document(PageSize.A4, 5f, 5f, 30f, 50f);
                var writer = PdfWriter.GetInstance(doc, stream);

                var footer = new SetFooter
                {
                    ProgramNumber = reportModel.ProgramNumber,
                    ProgramName = reportModel.ProgramName
                };

                // This must happen before doc.Open, because OnOpenDocument is where the footer
                // creates the font, content layer and template that OnEndPage later uses.
                writer.PageEvent = footer;

                doc.Open();
                var headerTable = new PdfPTable(1)
                {
                    SpacingAfter = 15f
                };

                PdfHelper.AddHeading(headerTable, "Contract Brief - Part 2", PdfHelper.Style.SubTitle);
                PdfHelper.AddHeading(headerTable, "Summary Of Contract Modifications", PdfHelper.Style.SubTitle, 1, PdfHelper.HorizontalAlignment.Left, BaseColor.White);

                doc.Add(headerTable);

                // Three columns: each heading takes one, and its value is passed a span of 2, so
                // every label and value pair fills exactly one row.
                var subHeaderTable = new PdfPTable(3)
                {
                    SpacingAfter = 20f
                };

                PdfHelper.AddHeading(subHeaderTable, "Project Name");
                PdfHelper.AddText(subHeaderTable, reportModel.ProgramName, PdfHelper.Style.Regular, 2, PdfHelper.HorizontalAlignment.Center);

                PdfHelper.AddHeading(subHeaderTable, "Prime Contract Number");
                PdfHelper.AddText(subHeaderTable, reportModel.PrimeContractNumber, PdfHelper.Style.Regular, 2, PdfHelper.HorizontalAlignment.Center);

                PdfHelper.AddHeading(subHeaderTable, "Contract Administrator");
                // Keeps only owners whose role name, lowercased, equals the fixed role text, and
                // joins their names with commas. If an owner has no User, the null-conditional
                // makes both name parts null, so that entry shows as a single space. With no match
                // the cell is empty.
                PdfHelper.AddText(subHeaderTable, string.Join(", ", reportModel.ProgramOwners.Where(o => o.Role.Name.ToLower().Equals("hp contract administrator")).Select(c => c.User?.Contact.FirstName + " " + c.User?.Contact.LastName)), PdfHelper.Style.Regular, 2, PdfHelper.HorizontalAlignment.Center);

                PdfHelper.AddHeading(subHeaderTable, "Award Date");
                PdfHelper.AddDate(subHeaderTable, reportModel.AwardDate, 2);

                PdfHelper.AddHeading(subHeaderTable, "Maximum Term Start Date");
                PdfHelper.AddDate(subHeaderTable, reportModel.MaxTermStartDate, 2);

                PdfHelper.AddHeading(subHeaderTable, "Maximum Term End Date");
                PdfHelper.AddDate(subHeaderTable, reportModel.MaxTermEndDate, 2);

                doc.Add(subHeaderTable);

                // The order blocks start on a fresh page after the summary page.
                doc.NewPage();

                int parsedNumber = 0;
                var highlightedCellBackgroundColor = new BaseColor(153, 204, 255);

                // Numeric order numbers sort by value, so "2" comes before "10". Any value that
                // does not parse sorts first as int.MinValue, and OrderBy keeps those in their
                // original relative order. The shared parsedNumber variable is only scratch space for
                // TryParse.
                foreach (var order in reportModel.Orders.OrderBy(e => int.TryParse(e.OrderNo, out parsedNumber) ? parsedNumber : int.MinValue))
                {
                    // Six columns: label (1) + order number (span 2) + the blank filler cell (span
                    // 3).
                    var table = new PdfPTable(6)
                    {
                        SpacingAfter = 20f
                    };

                    PdfHelper.AddText(table, "Ordernum", PdfHelper.Style.Regular, 1, PdfHelper.HorizontalAlignment.Center, highlightedCellBackgroundColor);
                    PdfHelper.AddText(table, order.OrderNo, PdfHelper.Style.Regular, 2, PdfHelper.HorizontalAlignment.Center);

                    // The blank cell completes the row, because PdfPTable does not render a
                    // trailing row that is incomplete.
                    table.AddCell(new PdfPCell() { Colspan = 3, Border = Rectangle.NO_BORDER });

                    doc.Add(table);

                    // Twelve columns: ten single-span headers plus the two-column Description
                    // header, matched by every data row and by the totals row below.
                    var tableOrdMod = new PdfPTable(12);

                    PdfHelper.AddText(tableOrdMod, "Order Mod #", PdfHelper.Style.Regular, 1, PdfHelper.HorizontalAlignment.Center, highlightedCellBackgroundColor);
                    PdfHelper.AddText(tableOrdMod, "Order Type", PdfHelper.Style.Regular, 1, PdfHelper.HorizontalAlignment.Center, highlightedCellBackgroundColor);
                    PdfHelper.AddText(tableOrdMod, "Effective Date", PdfHelper.Style.Regular, 1, PdfHelper.HorizontalAlignment.Center, highlightedCellBackgroundColor);
                    PdfHelper.AddText(tableOrdMod, "Pop From", PdfHelper.Style.Regular, 1, PdfHelper.HorizontalAlignment.Center, highlightedCellBackgroundColor);
                    PdfHelper.AddText(tableOrdMod, "Pop To", PdfHelper.Style.Regular, 1, PdfHelper.HorizontalAlignment.Center, highlightedCellBackgroundColor);
                    PdfHelper.AddText(tableOrdMod, "Obligated Amount", PdfHelper.Style.Regular, 1, 
                        PdfHelper.HorizontalAlignment.Center, highlightedCellBackgroundColor);
                    PdfHelper.AddText(tableOrdMod, "Fixed Price Amount", PdfHelper.Style.Regular, 1, PdfHelper.HorizontalAlignment.Center, highlightedCellBackgroundColor);
                    PdfHelper.AddText(tableOrdMod, "Cost Amount", PdfHelper.Style.Regular, 1, PdfHelper.HorizontalAlignment.Center, highlightedCellBackgroundColor);
                    PdfHelper.AddText(tableOrdMod, "Fee Amount", PdfHelper.Style.Regular, 1, PdfHelper.HorizontalAlignment.Center, highlightedCellBackgroundColor);
                    PdfHelper.AddText(tableOrdMod, "Total Amount", PdfHelper.Style.Regular, 1, PdfHelper.HorizontalAlignment.Center, highlightedCellBackgroundColor);
                    PdfHelper.AddText(tableOrdMod, "Description", PdfHelper.Style.Regular, 2, PdfHelper.HorizontalAlignment.Center, highlightedCellBackgroundColor);

                    // An order with no modifications gets a single full-width "No Data Found!" row
                    // instead of data and totals rows.
                    if (order.OrderModifications.Any())
                    {
                        // Modification numbers use the same numeric ordering as order numbers, so
                        // "2" comes before "10" and values that don't parse come first.
                        foreach (var mod in order.OrderModifications.OrderBy(e => int.TryParse(e.ModificationNo, out parsedNumber) ? parsedNumber : int.MinValue))
                        {
                            PdfHelper.AddText(tableOrdMod, mod.ModificationNo, PdfHelper.Style.Regular, 1,
                                PdfHelper.HorizontalAlignment.Center);
                            PdfHelper.AddText(tableOrdMod, mod.OrderType?.Name, PdfHelper.Style.Regular, 1,
                                PdfHelper.HorizontalAlignment.Center);
                            // The three dates each take one column, in the same order as the
                            // Effective Date, Pop From and Pop To headers.
                            PdfHelper.AddDate(tableOrdMod, mod.EffactiveDate, 1);
                            PdfHelper.AddDate(tableOrdMod, mod.PopFrom, 1);
                            PdfHelper.AddDate(tableOrdMod, mod.PopTo, 1);
                            // Each amount column shows the modification's calculated values, in
                            // the same order as the headers. The totals row below uses order-level
                            // values from the model and does not sum these cells.
                            PdfHelper.AddText(tableOrdMod, PropertyHelper.FormatCurrency(mod.CalculatedObligatedAmount),
                                PdfHelper.Style.Regular, 1, PdfHelper.HorizontalAlignment.Center);
                            PdfHelper.AddText(tableOrdMod, PropertyHelper.FormatCurrency(mod.CalculatedFixedPriceAmount),
                                PdfHelper.Style.Regular, 1, PdfHelper.HorizontalAlignment.Center);
                            PdfHelper.AddText(tableOrdMod, PropertyHelper.FormatCurrency(mod.CalculatedCostAmount),
                                PdfHelper.Style.Regular, 1, PdfHelper.HorizontalAlignment.Center);
                            PdfHelper.AddText(tableOrdMod, PropertyHelper.FormatCurrency(mod.CalculatedFeeAmount),
                                PdfHelper.Style.Regular, 1, PdfHelper.HorizontalAlignment.Center);
                            PdfHelper.AddText(tableOrdMod, PropertyHelper.FormatCurrency(mod.TotalAmount),
                                PdfHelper.Style.Regular, 1, PdfHelper.HorizontalAlignment.Center);
                            PdfHelper.AddText(tableOrdMod, mod.Description,
                                PdfHelper.Style.Regular, 2, PdfHelper.HorizontalAlignment.Center);
                        }

                        // Totals row layout: a blank 5-column cell under the number, type and date
                        // columns, five shaded amounts under the amount headers, then a blank
                        // 2-column cell under Description, for 12 columns.
                        var cellBackgroundColor = new BaseColor(230, 223, 223);
                        tableOrdMod.AddCell(new PdfPCell() { Colspan = 5, Border = Rectangle.NO_BORDER });
                        PdfHelper.AddText(tableOrdMod, PropertyHelper.FormatCurrency(order.ObligatedAmount), PdfHelper.Style.Regular, 1,
                            PdfHelper.HorizontalAlignment.Left, cellBackgroundColor);
                        PdfHelper.AddText(tableOrdMod, PropertyHelper.FormatCurrency(order.FixedPriceCommulative), PdfHelper.Style.Regular, 1,
                            PdfHelper.HorizontalAlignment.Left, cellBackgroundColor);
                        PdfHelper.AddText(tableOrdMod, PropertyHelper.FormatCurrency(order.CostCommulative), PdfHelper.Style.Regular, 1,
                            PdfHelper.HorizontalAlignment.Left, cellBackgroundColor);
                        PdfHelper.AddText(tableOrdMod, PropertyHelper.FormatCurrency(order.FeeCommulative), PdfHelper.Style.Regular, 1,
                            PdfHelper.HorizontalAlignment.Left, cellBackgroundColor);
                        PdfHelper.AddText(tableOrdMod, PropertyHelper.FormatCurrency(order.TotalCommulative), PdfHelper.Style.Regular, 1,
                            PdfHelper.HorizontalAlignment.Left, cellBackgroundColor);

                        tableOrdMod.AddCell(new PdfPCell() { Colspan = 2, Border = Rectangle.NO_BORDER });
                    }
                    else
                    {
                        // Span 12 fills the full table width, so this single cell completes the
                        // row.
                        PdfHelper.AddText(tableOrdMod, "No Data Found!", PdfHelper.Style.Regular, 12,
                            PdfHelper.HorizontalAlignment.Center);
                    }

                    doc.Add(tableOrdMod);
                    // Gives each order its own page. The NewPage call is skipped when the last
                    // table ended within 1 point of the bottom margin.
                    if (Math.Abs(writer.GetVerticalPosition(false) - doc.BottomMargin) > 1f)
                    {
                        doc.NewPage();
                    }
                }

                // The overall totals follow the last order block, on its page or the next one.
                // With no orders they appear directly after the summary page.
                var totalsTable = new PdfPTable(5);

                // The heading spans all five columns, then one row of labels and one row of values
                // follow.
                PdfHelper.AddHeading(totalsTable, "OVERALL TOTALS", PdfHelper.Style.SubTitle, 5);
                PdfHelper.AddText(totalsTable, "Obligated Amount", PdfHelper.Style.Regular, 1, PdfHelper.HorizontalAlignment.Center, highlightedCellBackgroundColor);
                PdfHelper.AddText(totalsTable, "Fixed Price Amount", PdfHelper.Style.Regular, 1, PdfHelper.HorizontalAlignment.Center, highlightedCellBackgroundColor);
                PdfHelper.AddText(totalsTable, "Cost Amount", PdfHelper.Style.Regular, 1, PdfHelper.HorizontalAlignment.Center, highlightedCellBackgroundColor);
                PdfHelper.AddText(totalsTable, "Fee Amount", PdfHelper.Style.Regular, 1, PdfHelper.HorizontalAlignment.Center, highlightedCellBackgroundColor);
                PdfHelper.AddText(totalsTable, "Total Amount", PdfHelper.Style.Regular, 1, PdfHelper.HorizontalAlignment.Center, highlightedCellBackgroundColor);
                // Each total sums the order-level figures across all orders, not the modification
                // rows. An empty order list gives zero for every total.
                PdfHelper.AddText(totalsTable, PropertyHelper.FormatCurrency(reportModel.Orders.Sum(o => o.ObligatedAmount)), PdfHelper.Style.Regular, 1, PdfHelper.HorizontalAlignment.Center);
                PdfHelper.AddText(totalsTable, PropertyHelper.FormatCurrency(reportModel.Orders.Sum(o => o.FixedPriceCommulative)), PdfHelper.Style.Regular, 1, PdfHelper.HorizontalAlignment.Center);
                PdfHelper.AddText(totalsTable, PropertyHelper.FormatCurrency(reportModel.Orders.Sum(o => o.CostCommulative)), PdfHelper.Style.Regular, 1, PdfHelper.HorizontalAlignment.Center);
                PdfHelper.AddText(totalsTable, PropertyHelper.FormatCurrency(reportModel.Orders.Sum(o => o.FeeCommulative)), PdfHelper.Style.Regular, 1, PdfHelper.HorizontalAlignment.Center);
                PdfHelper.AddText(totalsTable, PropertyHelper.FormatCurrency(reportModel.Orders.Sum(o => o.TotalCommulative)), PdfHelper.Style.Regular, 1, PdfHelper.HorizontalAlignment.Center);

                doc.Add(totalsTable);

                // Closing the document runs SetFooter.OnCloseDocument, which writes the page
                // count, and flushes the PDF into the stream. The writer is closed after that.
                doc.Close();
                writer.Close();

                // The bytes are copied into a new stream because the using block disposes the
                // original. ToArray still works on a closed MemoryStream.
                return new MemoryStream(stream.ToArray());
            }
        }

        /// <summary>
        /// A page event that draws a footer on each page. The program number and name must be set
        /// before the document opens. The "Page #n of N" total comes from one shared template that
        /// gets its text only at document close.
        /// </summary>
        public class SetFooter : PdfPageEventHelper
        {
            /// <summary>
            /// Direct content layer of the writer, drawn over each page's normal content.
            /// </summary>
            private PdfContentByte _cb;
            /// <summary>
            /// One 50x50 placeholder that is placed on every page. Whatever is written into it at
            /// close appears on all pages at once.
            /// </summary>
            private PdfTemplate _template;
            private BaseFont _bf;
            /// <summary>
            /// A single timestamp shared by all pages, so every footer shows the same print date.
            /// </summary>
            private DateTime _printTime = DateTime.Now;

            public string ProgramName
            {
                get; set;
            }

            public string ProgramNumber
            {
                get; set;
            }

            public override void OnOpenDocument(PdfWriter writer, Document document)
            {
                try
                {
                    // The time is reset when the document opens, so the date reflects the start of
                    // rendering rather than when the object was created.
                    _printTime = DateTime.Now;
                    _bf = BaseFont.CreateFont(BaseFont.HELVETICA, BaseFont.CP1252, false);
                    _cb = writer.DirectContent;
                    _template = _cb.CreateTemplate(50, 50);
                }
                catch (DocumentException)
                {
                }
                catch (IOException)
                {
                }
            }

            public override void OnEndPage(PdfWriter writer, Document document)
            {
                base.OnEndPage(writer, document);

                var pageNumber = writer.PageNumber;

                var pageLabel = "Page #" + pageNumber + " of ";

                var pageSize = document.PageSize;

                // The widths are measured with the same font and size 8 used to draw the text, so
                // the positions computed from them line up with the drawn text.
                var pageLabelWidth = _bf.GetWidthPoint(pageLabel, 8);

                var programNameWidth = _bf.GetWidthPoint(this.ProgramName, 8);

                _cb.BeginText();
                _cb.SetFontAndSize(_bf, 8);
                // Print date at the lower left, 40 points in and 40 up. The "D" format gives the
                // current culture's long date pattern.
                _cb.ShowTextAligned(PdfContentByte.ALIGN_LEFT, "Print Date :" + string.Format("{0:D}", _printTime), pageSize.GetLeft(40), pageSize.GetBottom(40), 0);
                _cb.EndText();
                // The page label starts 250 points in from the right edge, then shifts right by
                // the program name's width. On A4 (595 wide), with a 60-point name, it starts at
                // 345 + 60 = 405.
                var xColumnPosition = 250;
                _cb.BeginText();
                _cb.SetFontAndSize(_bf, 8);
                _cb.SetTextMatrix(pageSize.GetRight(xColumnPosition) + programNameWidth, pageSize.GetBottom(40));
                _cb.ShowText(pageLabel);
                _cb.EndText();
                // The count placeholder is placed right after the "Page #n of " text, so its x
                // offset adds that text's width (pageLabelWidth) to the shift used on the text itself.
                _cb.AddTemplate(_template, pageSize.GetRight(xColumnPosition) + pageLabelWidth + programNameWidth, pageSize.GetBottom(40));
                _cb.BeginText();
                _cb.SetFontAndSize(_bf, 8);
                // Second footer line, 20 points up: the program number at the left and the project
                // name right-aligned 40 points from the right edge.
                _cb.ShowTextAligned(PdfContentByte.ALIGN_LEFT, "Program Number:" + this.ProgramNumber, pageSize.GetLeft(40), pageSize.GetBottom(20), 0);
                _cb.EndText();
                _cb.BeginText();
                _cb.SetFontAndSize(_bf, 8);
                _cb.ShowTextAligned(PdfContentByte.ALIGN_RIGHT, "Project Name :" + this.ProgramName, pageSize.GetRight(40), pageSize.GetBottom(20), 0);
                _cb.EndText();
            }

            /// <summary>
            /// Runs once, after the last page has ended, so the template can now receive the final
            /// page count.
            /// </summary>
            public override void OnCloseDocument(PdfWriter writer, Document document)
            {
                base.OnCloseDocument(writer, document);

                _template.BeginText();
                _template.SetFontAndSize(_bf, 8);
                _template.SetTextMatrix(0, 0);
                // Writes writer.PageNumber minus one at the template's origin. At close, the
                // writer's page number is one past the last page written, so the result is the
                // total page count. It appears on every page through the shared template.
                _template.ShowText("" + (writer.PageNumber - 1));
                _template.EndText();
            }
        }
    }
}
