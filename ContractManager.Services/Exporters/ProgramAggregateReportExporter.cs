/*
 * Exports an aggregate program report as a spreadsheet in one of two layouts. Export requires a
 * report name, turns off server paging on the filter and runs the aggregate query once. It sends
 * the resulting program list to ExportPhases when the name is "phase" in any letter case, and to
 * ExportTerms for every other name. Both layouts write a header row and then one numbered row per
 * program, using row helpers and a Workbook inherited from ExcelExporterBase.
 */
using System.IO;
using System.Linq;
using NPOI.SS.UserModel;
using ContractManager.Contract.QueryFilters;
using ContractManager.Contract.Services;
using ContractManager.Utilities.Common;
using ContractManager.Contract.Exporters;
using ContractManager.Utilities.Exceptions;
using System.Collections.Generic;
using ContractManager.Contract.Models;

namespace ContractManager.Services.Exporters {
    public class ProgramAggregateReportExporter : ExcelExporterBase, IProgramAggregateReportExporter {
        private readonly IProgramReportService _service;

        public ProgramAggregateReportExporter(IProgramReportService service) {
            _service = service;
        }

        public MemoryStream Export(ProgramAggregateReportQueryFilter filter) {
            filter.ServerPaging = false;
            // Validation runs before the service is called, so a null or empty ReportName throws
            // RuleViolation without any query being made. A name made only of spaces passes this
            // check and ends up in the terms layout.
            if (string.IsNullOrEmpty(filter.ReportName)) {
                throw new RuleViolation("Report name is required");
            }
            var result = _service.Aggregate(filter);
            // Lowercasing makes the match ignore case, so "Phase" and "PHASE" both choose the
            // phases layout. Any other name, such as "terms" or a misspelling, falls through to
            // ExportTerms rather than failing.
            if (filter.ReportName.ToLower().Equals("phase")) {
                return ExportPhases(result.Data);
            }
            
            return ExportTerms(result.Data);           
        }

        /// <summary>
        /// The phases layout has 15 columns, 0 to 14. Agency, contractor and cage code names are
        /// read through null-conditional access, alongside the estimated life-cycle contract value,
        /// obligated funds under Funding and the current phase name.
        /// </summary>
        private MemoryStream ExportPhases(IList<ProgramModel> items) {
            using (var stream = new MemoryStream()) {
                var index = 0;

                var commonHeaderRow = HighlightedRow(index++);
                SetValue(commonHeaderRow, 0, $"SNo.", Style.Text);
                SetValue(commonHeaderRow, 1, $"Program Number", Style.Text);
                SetValue(commonHeaderRow, 2, $"Program Name", Style.Text);
                SetValue(commonHeaderRow, 3, $"Contract Type", Style.Text);
                SetValue(commonHeaderRow, 4, $"Awarding Agency", Style.Text);
                SetValue(commonHeaderRow, 5, $"Prime Contractor", Style.Text);
                SetValue(commonHeaderRow, 6, $"Prime Contract Number", Style.Text);
                SetValue(commonHeaderRow, 7, $"Sub Contract Number", Style.Text);
                SetValue(commonHeaderRow, 8, $"Cage Code", Style.Text);
                SetValue(commonHeaderRow, 9, $"Start Date", Style.Text);
                SetValue(commonHeaderRow, 10, $"End Date", Style.Text);
                SetValue(commonHeaderRow, 11, $"Contract Value", Style.Text);
                SetValue(commonHeaderRow, 12, $"Funding", Style.Text);
                SetValue(commonHeaderRow, 13, $"Current Phase", Style.Text);
                SetValue(commonHeaderRow, 14, $"Main Assignee", Style.Text);

                foreach (var entry in items.Select((value, position) => new { index = position, value })) {
                    var program = entry.value;
                    var dataRow = DataRow(index++);
                    // The zero-based Select position plus one gives SNo. With the header on row 0,
                    // the program at position 0 goes to row 1 as SNo. 1.
                    SetValue(dataRow, 0, entry.index + 1);
                    SetValue(dataRow, 1, program.ProgramNumber);
                    SetValue(dataRow, 2, program.Name);
                    SetValue(dataRow, 3, program.ContractType);
                    SetValue(dataRow, 4, program.AwardingAgency?.Name);
                    SetValue(dataRow, 5, program.PrimeContractor?.Name);
                    SetValue(dataRow, 6, program.PrimeContractNumber);
                    SetValue(dataRow, 7, program.SubContractNumber);
                    SetValue(dataRow, 8, program.CageCode?.Name);
                    SetValue(dataRow, 9, program.MaxTermStartDate);
                    SetValue(dataRow, 10, program.MaxTermEndDate);
                    SetValue(dataRow, 11, program.CurrentEstimatedLifeCycleContractValue);
                    SetValue(dataRow, 12, program.CurrentObligatedFunds);
                    SetValue(dataRow, 13, program.Phase?.Name);
                    SetValue(dataRow, 14, program.MainAssignee);
                }

                Workbook.Write(stream);
                return new MemoryStream(stream.ToArray());
            }
        }

        /// <summary>
        /// The terms layout has 11 columns, 0 to 10, which is a narrower set than the phases
        /// layout. Funding again comes from CurrentObligatedFunds, and the Terms column is written
        /// from program.Terms as is.
        /// </summary>
        private MemoryStream ExportTerms(IList<ProgramModel> items) {
            using (var stream = new MemoryStream()) {
                var index = 0;

                var commonHeaderRow = HighlightedRow(index++);
                SetValue(commonHeaderRow, 0, $"SNo.", Style.Text);
                SetValue(commonHeaderRow, 1, $"Program Number", Style.Text);
                SetValue(commonHeaderRow, 2, $"Program Name", Style.Text);
                SetValue(commonHeaderRow, 3, $"Contract Type", Style.Text);
                SetValue(commonHeaderRow, 4, $"Prime Contract Number", Style.Text);
                SetValue(commonHeaderRow, 5, $"Sub Contract Number", Style.Text);
                SetValue(commonHeaderRow, 6, $"Start Date", Style.Text);
                SetValue(commonHeaderRow, 7, $"End Date", Style.Text);
                SetValue(commonHeaderRow, 8, $"Funding", Style.Text);
                SetValue(commonHeaderRow, 9, $"Terms", Style.Text);
                SetValue(commonHeaderRow, 10, $"Main Assignee", Style.Text);

                foreach (var entry in items.Select((value, position) => new { index = position, value })) {
                    var program = entry.value;
                    var dataRow = DataRow(index++);
                    SetValue(dataRow, 0, entry.index + 1);
                    SetValue(dataRow, 1, program.ProgramNumber);
                    SetValue(dataRow, 2, program.Name);
                    SetValue(dataRow, 3, program.ContractType);      
                    SetValue(dataRow, 4, program.PrimeContractNumber);
                    SetValue(dataRow, 5, program.SubContractNumber);
                    SetValue(dataRow, 6, program.MaxTermStartDate);
                    SetValue(dataRow, 7, program.MaxTermEndDate);
                    SetValue(dataRow, 8, program.CurrentObligatedFunds);
                    SetValue(dataRow, 9, program.Terms);
                    SetValue(dataRow, 10, program.MainAssignee);
                }

                // Serialises the workbook, then returns a copy of its bytes in a new stream so the
                // result survives disposal of the local stream at the end of the using block.
                Workbook.Write(stream);
                return new MemoryStream(stream.ToArray());
            }
        }
    }
}
