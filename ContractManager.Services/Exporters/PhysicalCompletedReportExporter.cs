/*
 * Exports the physical completed report as a spreadsheet with one header row followed by one
 * numbered data row per result entry. Export turns off server paging on the filter and queries the
 * report service once. It then writes each entry's program fields beside the entry's own order
 * fields, using row helpers and a Workbook inherited from ExcelExporterBase.
 */
using System.IO;
using System.Linq;
using NPOI.SS.UserModel;
using ContractManager.Contract.QueryFilters;
using ContractManager.Contract.Services;
using ContractManager.Utilities.Common;
using ContractManager.Contract.Exporters;

namespace ContractManager.Services.Exporters {
    public class PhysicalCompletedReportExporter : ExcelExporterBase, IPhysicalCompletedReportExporter {
        private readonly IPhysicalCompletedReportService _service;

        public PhysicalCompletedReportExporter(IPhysicalCompletedReportService service) {
            _service = service;
        }

        public MemoryStream Export(PhysicalCompletedReportQueryFilter filter) {
            // The paging flag is cleared on the filter before the query, so the sheet is built
            // from what the service returns with server paging off.
            filter.ServerPaging = false;
            var result = _service.Get(filter);

            using (var stream = new MemoryStream()) {
                var index = 0;

                var commonHeaderRow = HighlightedRow(index++);
                SetValue(commonHeaderRow, 0, $"SNo.", Style.Text);
                SetValue(commonHeaderRow, 1, $"Program Number", Style.Text);
                SetValue(commonHeaderRow, 2, $"Program Name", Style.Text);
                SetValue(commonHeaderRow, 3, $"Prime Contract Number", Style.Text);
                SetValue(commonHeaderRow, 4, $"Sub Contract Number", Style.Text);
                SetValue(commonHeaderRow, 5, $"Contract Start Date", Style.Text);
                SetValue(commonHeaderRow, 6, $"Contract End Date", Style.Text);
                SetValue(commonHeaderRow, 7, $"Order Number", Style.Text);
                SetValue(commonHeaderRow, 8, $"Order Start Date", Style.Text);
                SetValue(commonHeaderRow, 9, $"Order End Date", Style.Text);
                SetValue(commonHeaderRow, 10, $"Order Type", Style.Text);
                SetValue(commonHeaderRow, 11, $"Total Cumulative", Style.Text);
                SetValue(commonHeaderRow, 12, $"Total Funding", Style.Text);
                SetValue(commonHeaderRow, 13, $"Main Assignee", Style.Text);

                // The Select position is zero-based, so SNo. runs 1, 2, 3. The sheet row comes
                // from the shared index and is one ahead because the header took row 0, so the
                // first entry lands on row 1 with SNo. 1.
                foreach (var entry in result.Data.Select((value, position) => new { index = position, value })) {
                    // Columns 1 to 6 and 13 come from the entry's Program, and columns 7 to 12
                    // come from the entry itself. Contract Start/End Date show the program's
                    // MaxTerm dates, and Total Funding shows ObligatedAmount.
                    var program = entry.value.Program;
                    var order = entry.value;
                    var dataRow = DataRow(index++);
                    SetValue(dataRow, 0, entry.index + 1);
                    SetValue(dataRow, 1, program.ProgramNumber);
                    SetValue(dataRow, 2, program.Name);
                    SetValue(dataRow, 3, program.PrimeContractNumber);
                    SetValue(dataRow, 4, program.SubContractNumber);
                    SetValue(dataRow, 5, program.MaxTermStartDate);
                    SetValue(dataRow, 6, program.MaxTermEndDate);
                    SetValue(dataRow, 7, order.OrderNo);
                    SetValue(dataRow, 8, order.PopFrom);
                    SetValue(dataRow, 9, order.PopTo);
                    SetValue(dataRow, 10, order.OrderType?.Name);
                    SetValue(dataRow, 11, order.TotalCommulative);
                    SetValue(dataRow, 12, order.ObligatedAmount);
                    SetValue(dataRow, 13, program.MainAssignee);
                }

                // The bytes are copied into a new stream that outlives the local one disposed at
                // the end of the using block.
                Workbook.Write(stream);
                return new MemoryStream(stream.ToArray());
            }
        }
    }
}
