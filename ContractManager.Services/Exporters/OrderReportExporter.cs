/*
 * Builds a spreadsheet report for one order and returns it as an in-memory stream. Export loads
 * the order through the injected order service. It then writes rows top to bottom using row
 * helpers and a Workbook inherited from ExcelExporterBase: a heading, then the Details, Financial,
 * Limits Of Funds and Decentralized Order sections, then a Modifications table with one row per
 * modification. A single running index is the row number, and each row helper call takes its
 * post-incremented value, so sections appear in exactly the order they are written.
 */
using System.IO;
using System.Linq;
using NPOI.SS.UserModel;
using ContractManager.Contract.QueryFilters;
using ContractManager.Contract.Services;
using ContractManager.Utilities.Common;
using ContractManager.Contract.Exporters;

namespace ContractManager.Services.Exporters {
    public class OrderReportExporter : ExcelExporterBase, IOrderReportExporter {
        private readonly IOrderService _service;

        public OrderReportExporter(IOrderService service) {
            _service = service;
        }

        public MemoryStream Export(int orderId) {
            var order = _service.Get(orderId);

            using (var stream = new MemoryStream()) {
                // Row counter shared by every section. With the current layout the heading is row
                // 0 and Details is row 1 with data rows 2 to 6. Financial is row 7, Limits Of
                // Funds row 11, Decentralized Order row 14 and Modifications row 17, with its
                // column row at 18 and the first modification on row 19.
                var index = 0;

                // Order
                var orderRow = HighlightedRow(index++);
                SetValue(orderRow, 0, $"Order # - {order.OrderNo}", Style.Heading);
                // index was already advanced by the post-increment, so index - 1 is the row just
                // created. That row is passed as both first and last, with 0 and 5 as the column
                // range ends.
                MergeCells(index - 1, index - 1, 0, 5);

                var orderDetailRow = HighlightedRow(index++);
                SetValue(orderDetailRow, 0, $"Details", Style.SubHeading);
                MergeCells(index - 1, index - 1, 0, 5);
                var firstDataRow = DataRow(index++);
                // Each data row holds two label/value pairs: labels go in columns 0 and 3 and
                // values in columns 1 and 4, leaving column 2 empty as a gap.
                SetValue(firstDataRow, 0, $"Order Type", Style.Label);
                SetValue(firstDataRow, 1, order.OrderType?.Name);
                SetValue(firstDataRow, 3, $"Scope", Style.Label);
                SetValue(firstDataRow, 4, order.OrderScope?.Name);
                var dataRow = DataRow(index++);
                SetValue(dataRow, 0, $"Pop From", Style.Label);
                SetValue(dataRow, 1, order.PopFrom);
                SetValue(dataRow, 3, $"Pop To", Style.Label);
                SetValue(dataRow, 4, order.PopTo);
                dataRow = DataRow(index++);
                SetValue(dataRow, 0, $"Effective Date", Style.Label);
                SetValue(dataRow, 1, order.EffactiveDate);
                SetValue(dataRow, 3, $"Resp Center", Style.Label);
                SetValue(dataRow, 4, order.RespCenter);
                dataRow = DataRow(index++);
                SetValue(dataRow, 0, $"Proposal Date", Style.Label);
                SetValue(dataRow, 1, order.PerposalDate);
                SetValue(dataRow, 3, $"Customer", Style.Label);
                // The name is joined from two null-conditional parts. When Customer is null both
                // parts interpolate as empty, so the cell gets a single space rather than null.
                SetValue(dataRow, 4, $"{order.Customer?.FirstName} {order.Customer?.LastName}");
                dataRow = DataRow(index++);
                SetValue(dataRow, 0, $"Description", Style.Label);
                SetValue(dataRow, 1, order.Description);

                // Financial                                
                var financialRow = HighlightedRow(index++);
                SetValue(financialRow, 0, $"Financial", Style.SubHeading);
                MergeCells(index - 1, index - 1, 0, 5);
                dataRow = DataRow(index++);
                SetValue(dataRow, 0, $"Fixed Price Cumulative", Style.Label);
                SetValue(dataRow, 1, order.FixedPriceCommulative);
                SetValue(dataRow, 3, $"Cost Cumulative", Style.Label);
                SetValue(dataRow, 4, order.CostCommulative);
                dataRow = DataRow(index++);
                SetValue(dataRow, 0, $"Fee Cumulative", Style.Label);
                SetValue(dataRow, 1, order.FeeCommulative);
                SetValue(dataRow, 3, $"Total Cumulative", Style.Label);
                SetValue(dataRow, 4, order.TotalCommulative);
                dataRow = DataRow(index++);
                SetValue(dataRow, 0, $"Obligated Amount", Style.Label);
                SetValue(dataRow, 1, order.ObligatedAmount);

                // LOF
                var lofRow = HighlightedRow(index++);
                SetValue(lofRow, 0, $"Limits Of Funds", Style.SubHeading);
                MergeCells(index - 1, index - 1, 0, 5);
                dataRow = DataRow(index++);
                SetValue(dataRow, 0, $"Amount", Style.Label);
                SetValue(dataRow, 1, order.LimitofFundsAmount);
                SetValue(dataRow, 3, $"Notification", Style.Label);
                SetValue(dataRow, 4, order.LimitofFundsNotification);
                dataRow = DataRow(index++);
                SetValue(dataRow, 0, $"Percentage(%)", Style.Label);
                SetValue(dataRow, 1, order.LimitofFundsPercent);

                // Decentalized Order
                var decentralizedOrderRow = HighlightedRow(index++);
                SetValue(decentralizedOrderRow, 0, $"Decentralized Order", Style.SubHeading);
                MergeCells(index - 1, index - 1, 0, 5);
                dataRow = DataRow(index++);
                SetValue(dataRow, 0, $"Payment Office", Style.Label);
                SetValue(dataRow, 1, $"{order.PaymentOffice?.FirstName} {order.PaymentOffice?.LastName}");
                SetValue(dataRow, 3, $"Contract Administrator Backup", Style.Label);
                SetValue(dataRow, 4, $"{order.ContractAdminBackup?.FirstName} {order.ContractAdminBackup?.LastName}");
                dataRow = DataRow(index++);
                SetValue(dataRow, 0, $"Contract Administrator", Style.Label);
                SetValue(dataRow, 1, $"{order.ContractAdmin?.FirstName} {order.ContractAdmin?.LastName}");

                var orderModificationHeaderRow = HighlightedRow(index++);
                SetValue(orderModificationHeaderRow, 0, $"Modifications", Style.SubHeading);
                MergeCells(index - 1, index - 1, 0, 5);
                var orderModificationColumnsRow = HighlightedRow(index++);
                SetValue(orderModificationColumnsRow, 0, $"SNo.", Style.Label);
                SetValue(orderModificationColumnsRow, 1, $"Modification Number", Style.Label);
                SetValue(orderModificationColumnsRow, 2, $"Effective Date", Style.Label);
                // Select pairs each modification with its zero-based position, so item.index + 1
                // numbers the rows from 1. For example, the third modification gets SNo. 3 and
                // lands on sheet row 21.
                foreach (var item in order.OrderModifications.Select((value, position) => new {index = position, value})) {
                    var orderModificationBodyRow = DataRow(index++);
                    SetValue(orderModificationBodyRow, 0, item.index + 1);
                    SetValue(orderModificationBodyRow, 1, item.value.ModificationNo);
                    SetValue(orderModificationBodyRow, 2, item.value.EffactiveDate);
                }

                // The workbook is serialised into the local stream, and its bytes are copied into
                // a fresh MemoryStream. The local stream is disposed when the using block exits,
                // while the returned copy stays open, starts at position 0 and is the caller's to
                // dispose.
                Workbook.Write(stream);
                return new MemoryStream(stream.ToArray());
            }
        }
    }
}
