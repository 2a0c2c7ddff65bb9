/*
 * Renders one order, loaded by id through the order service, as a one-page-wide A4 PDF summary and
 * returns its bytes in a fresh memory stream, along with a suggested report name through the out
 * parameter. All content goes into a single five-column table that is built in memory and added to
 * the document once at the end. Cells flow left to right and wrap after five columns, so each
 * block of calls must add up to five columns for the labels and values to stay aligned. The cell
 * helpers come from the statically imported PdfHelper.
 */
using ContractManager.Contract.Exporters;
using ContractManager.Contract.Models;
using ContractManager.Contract.Services;
using ContractManager.Utilities.Helpers;
using System;
using System.IO;
using System.Linq;
using static ContractManager.Utilities.Helpers.PdfHelper;
using PageSize = iTextSharp.text.PageSize;
using Document = iTextSharp.text.Document;

namespace ContractManager.Services.Exporters
{
    public class OrderPdfExporter : IOrderPdfExporter
    {
        /// <summary>
        /// Used only to load the order model that every section reads from.
        /// </summary>
        private readonly IOrderService _service;

        public OrderPdfExporter(IOrderService service)
        {
            this._service = service;
        }

        /// <summary>
        /// Builds the name from the program name and order number, e.g. program "Alpha" and order
        /// "A12" give "USFederalContract_Alpha_A12". The returned stream is a new object that the
        /// caller owns and should dispose.
        /// </summary>
        public MemoryStream Export(int id, out string reportName)
        {
            var model = _service.Get(id);
            reportName = $"USFederalContract_{model.Program.Name}_{model.OrderNo}";
            // This stream is disposed when the method leaves, so its contents are copied into a
            // separate stream before returning.
            using (var stream = new MemoryStream())
            {
                // Arguments after the page size are the left, right, top and bottom margins in
                // points, so the table runs almost edge to edge across the page.
                using (var doc = new Document(PageSize.A4, 5, 5, 30, 30))
                {
                    using (var writer = iTextSharp.text.pdf.PdfWriter.GetInstance(doc, stream))
                    {
                        // The writer is attached before Open so that it records everything added
                        // afterwards, and content can only be added once the document is open.
                        doc.Open();
                        // Five columns set the grid for every row below; a cell that does not fit
                        // on the current row starts the next one.
                        var table = new iTextSharp.text.pdf.PdfPTable(5) { HorizontalAlignment = iTextSharp.text.Element.ALIGN_CENTER };
                        // One dark RGB background with white text is shared by every section
                        // heading.
                        var headingBackground = new iTextSharp.text.BaseColor(68, 34, 34);
                        var headingTextColor = iTextSharp.text.BaseColor.White;

                        // A column span of 5 makes each heading fill a whole row by itself.
                        AddHeading(table, $"Order Name - {model.OrderNo}", Style.Large, 5, alignment: HorizontalAlignment.Left, background: headingBackground, foreground: headingTextColor);

                        AddHeading(table, "Details".ToUpper(), Style.Medium, 5, alignment: HorizontalAlignment.Left, background: headingBackground, foreground: headingTextColor);

                        // Each details row is label, value, an empty null cell, label, value,
                        // which makes five columns, with the null cell as a gap between the two
                        // pairs.
                        AddText(table, "Order Type :", Style.Bold);
                        AddText(table, model.OrderType?.Name);
                        AddText(table, null);
                        AddText(table, "Scope :", Style.Bold);
                        AddText(table, model.OrderScope?.Name);
                        AddText(table, "Pop From :", Style.Bold);
                        AddDate(table, model.PopFrom);
                        AddText(table, null);
                        AddText(table, "Pop To :", Style.Bold);
                        AddDate(table, model.PopTo);
                        AddText(table, "Effective Date :", Style.Bold);
                        AddDate(table, model.EffactiveDate);
                        AddText(table, null);
                        AddText(table, "Resp Center :", Style.Bold);
                        AddText(table, model.RespCenter);
                        AddText(table, "Proposal Date :", Style.Bold);
                        AddDate(table, model.PerposalDate);
                        AddText(table, null);
                        AddText(table, "Customer :", Style.Bold);
                        // If Customer is null, both parts interpolate as empty and the cell holds
                        // a single space rather than failing.
                        AddText(table, $"{model.Customer?.FirstName} {model.Customer?.LastName}");
                        AddText(table, "Description :", Style.Bold);
                        AddText(table, model.Description);
                        // Description has no second pair, so a three-column empty cell completes
                        // its row, and the next full-width empty cell adds a blank row before the
                        // next heading.
                        AddText(table, null, colspan: 3);
                        AddText(table, null, colspan: 5);

                        AddHeading(table, "Financial".ToUpper(), Style.Medium, 5, alignment: HorizontalAlignment.Left, background: headingBackground, foreground: headingTextColor);

                        AddText(table, "Fixed Price Cumulative :", Style.Bold);
                        // Every amount in this section goes through the same currency formatter,
                        // so they share one display format.
                        AddText(table, PropertyHelper.FormatCurrency(model.FixedPriceCommulative));
                        AddText(table, null);
                        AddText(table, "Cost Cumulative :", Style.Bold);
                        AddText(table, PropertyHelper.FormatCurrency(model.CostCommulative));
                        AddText(table, "Fee Cumulative :", Style.Bold);
                        AddText(table, PropertyHelper.FormatCurrency(model.FeeCommulative));
                        AddText(table, null);
                        AddText(table, "Total Cumulative :", Style.Bold);
                        AddText(table, PropertyHelper.FormatCurrency(model.TotalCommulative));
                        AddText(table, "Obligated Amount :", Style.Bold);
                        AddText(table, PropertyHelper.FormatCurrency(model.ObligatedAmount));
                        AddText(table, null, colspan: 3);
                        AddText(table, null, colspan: 5);

                        AddHeading(table, "Limit Of Funds", Style.Small, 5, alignment: HorizontalAlignment.Left, background: headingBackground, foreground: headingTextColor);

                        AddText(table, "Amount :", Style.Bold);
                        AddText(table, PropertyHelper.FormatCurrency(model.LimitofFundsAmount));
                        AddText(table, null);
                        AddText(table, "Notification :", Style.Bold);
                        AddDate(table, model.LimitofFundsNotification);
                        AddText(table, "Percentage(%) :", Style.Bold);
                        // The percent goes through TruncateDecimal with 2 as its argument and is
                        // then turned into text using the current culture's number format.
                        AddText(table, Convert.ToString(PropertyHelper.TruncateDecimal(model.LimitofFundsPercent, 2)));
                        AddText(table, null, colspan: 3);

                        AddHeading(table, "Decentralized Order".ToUpper(), Style.Medium, 5, alignment: HorizontalAlignment.Left, background: headingBackground, foreground: headingTextColor);

                        AddText(table, "Payment Office :", Style.Bold);
                        AddText(table, $"{model.PaymentOffice?.FirstName} {model.PaymentOffice?.LastName}");
                        AddText(table, null);
                        AddText(table, "Contract Administrator", Style.Bold);
                        AddText(table, $"{model.ContractAdmin?.FirstName} {model.ContractAdmin?.LastName}");
                        AddText(table, "Contract Administrator Backup", Style.Bold);
                        AddText(table, $"{model.ContractAdminBackup?.FirstName} {model.ContractAdminBackup?.LastName}");
                        AddText(table, null, colspan: 3);

                        AddHeading(table, "Contracting Officer".ToUpper(), Style.Medium, 5, alignment: HorizontalAlignment.Left, background: headingBackground, foreground: headingTextColor);

                        // The list header is a one-column serial number plus a four-column name
                        // cell, which is the same split each officer row below uses.
                        AddText(table, "SNo.", Style.Bold);
                        AddText(table, "Name", Style.Bold, colspan: 4);

                        // Select supplies zero-based positions, so adding one numbers the rows
                        // from 1. For example, the third officer has index 2 and shows as 3.
                        foreach (var officer in model.ContractingOfficers.Select((value, index) => new { index, value }))
                        {
                            AddNumber(table, officer.index + 1);
                            // A null officer still gets a row, and its name cell holds only a
                            // space.
                            AddText(table, $"{officer.value?.FirstName} {officer.value?.LastName}", colspan: 4);
                        }

                        // When the list is empty, a single full-width row stands in for the
                        // missing rows, so the next heading still starts on a fresh row.
                        if (!model.ContractingOfficers.Any())
                        {
                            AddText(table, "No Data!", Style.Label, colspan: 5);
                        }

                        AddHeading(table, "Account Manager".ToUpper(), Style.Medium, 5, alignment: HorizontalAlignment.Left, background: headingBackground, foreground: headingTextColor);

                        AddText(table, "SNo.", Style.Bold);
                        AddText(table, "Name", Style.Bold, colspan: 4);

                        foreach (var manager in model.AccountManagers.Select((value, index) => new { index, value }))
                        {
                            AddNumber(table, manager.index + 1);
                            AddText(table, $"{manager.value?.FirstName} {manager.value?.LastName}", colspan: 4);
                        }

                        if (!model.AccountManagers.Any())
                        {
                            AddText(table, "No Data!", Style.Label, colspan: 5);
                        }

                        AddHeading(table, "SECURITY".ToUpper(), Style.Medium, 5, alignment: HorizontalAlignment.Left, background: headingBackground, foreground: headingTextColor);

                        AddText(table, "Required", Style.Bold, colspan: 2);
                        // SecurityRequirements is compared with true, so both false and null print
                        // "No".
                        AddText(table, model.SecurityRequirements == true ? "Yes" : "No", Style.Bold, colspan: 3);
                        AddText(table, "Security Requirement Notes", Style.Bold, colspan: 2);
                        AddText(table, model.SecurityRequirementNotes, Style.Bold, colspan: 3);

                        AddHeading(table, "Modifications".ToUpper(), Style.Medium, 5, alignment: HorizontalAlignment.Left, background: headingBackground, foreground: headingTextColor);

                        // This header fills three columns, and the two-column empty cell completes
                        // the five so that dates line up under "Effective Date".
                        AddText(table, "SNo.", Style.Bold);
                        AddText(table, "Name", Style.Bold);
                        AddText(table, "Effective Date", Style.Bold);
                        AddText(table, null, colspan: 2);

                        // Each modification row mirrors the header: number, modification number,
                        // date, then a two-column blank.
                        foreach (var modification in model.OrderModifications.Select((value, index) => new { index, value }))
                        {
                            AddNumber(table, modification.index + 1);
                            AddText(table, modification.value.ModificationNo);
                            AddDate(table, modification.value.EffactiveDate);
                            AddText(table, null, colspan: 2);
                        }

                        if (!model.OrderModifications.Any())
                        {
                            AddText(table, "No Data!", Style.Label, colspan: 5);
                        }

                        // The table is added to the document only here, after every row has been
                        // built.
                        doc.Add(table);
                        // The document is closed before the writer, so the PDF is finished before
                        // its bytes are copied and returned.
                        doc.Close();
                        // Closing the writer after the document ends the PDF writing for this
                        // stream.
                        writer.Close();

                        // ToArray still returns the bytes of a closed MemoryStream, and the new
                        // stream wrapping them starts at position 0, so the caller can read it
                        // straight away.
                        return new MemoryStream(stream.ToArray());
                    }
                }
            }
        }
    }
}
