/*
 * Builds an Excel workbook of program financial figures and returns it as a stream. All matching
 * rows are fetched from the report service at once, then written under a two-row header with one
 * data row per program. The workbook, row helpers and styles come from the base class.
 */
using ContractManager.Contract.Exporters;
using ContractManager.Contract.QueryFilters;
using ContractManager.Contract.Services;
using ContractManager.Utilities.Common;
using System.IO;
using System.Linq;

namespace ContractManager.Services.Exporters
{
    public class ProgramFinancialReportExporter : ExcelExporterBase, IProgramFinancialReportExporter
    {
        private readonly IProgramReportService _service;

        public ProgramFinancialReportExporter(IProgramReportService service)
        {
            _service = service;
        }

        public MemoryStream Export(ProgramFinancialReportQueryFilter filter)
        {
            using (var stream = new MemoryStream())
            {
                // Turns off server paging so the service returns every matching row instead of one
                // page; this changes the caller's filter object.
                filter.ServerPaging = false;
                var page = _service.FinancialReport(filter);

                var i = 0;
                var headerrow = HighlightedRow(i++);
                SetValue(headerrow, 0, "SNo.", Style.TableHeader);
                SetValue(headerrow, 1, "Program Name", Style.TableHeader);
                SetValue(headerrow, 2, "Estimated Lifecycle Contract Value", Style.FullValue);
                // After the increment i is 1, so this merges columns 2–3 of row 0 and the label
                // spans the Original and Current subheaders.
                MergeCells(i - 1, i - 1, 2, 3);
                SetValue(headerrow, 4, "Current Obligated Funds", Style.TableHeader);
                var subHeaderRow = HighlightedRow(i++);
                SetValue(subHeaderRow, 2, "Original", Style.TableHeader);
                SetValue(subHeaderRow, 3, "Current", Style.TableHeader);

                foreach (var item in page.Data.Select((value, index) => new { index, value })) 
                {
                    var row = DataRow(i++);
                    // The serial number is 1-based, so index 0 shows 1.
                    SetValue(row, 0, item.index + 1, Style.Data);
                    SetValue(row, 1, item.value.Name, Style.Data);
                    SetValue(row, 2, item.value.OriginalEstimatedLifeCycleContractValue, Style.Data);
                    SetValue(row, 3, item.value.CurrentEstimatedLifeCycleContractValue, Style.Data);
                    SetValue(row, 4, item.value.CurrentObligatedFunds, Style.Data);
                }

                Workbook.Write(stream);
                // Copies the bytes into a new stream because the using block disposes the original
                // on return.
                return new MemoryStream(stream.ToArray());
            }
        }
    }
}
