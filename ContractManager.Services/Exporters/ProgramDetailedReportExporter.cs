/*
 * Builds a one-sheet Excel report for a single program. Export loads the program's detailed model,
 * its terms and conditions, its show-cause/cure notice, its history and its contract mods from
 * five injected services. It then writes them section by section into the Workbook inherited from
 * ExcelExporterBase. The only layout state is one running row index, i. Every row helper call
 * receives i++, so sections stack downward, and most sections end by advancing i once more to
 * leave a merged blank spacer row. Each section is a highlighted title row followed either by
 * label/value pairs or by a heading row plus one numbered row per list item. Only after all cells
 * are written is the workbook serialized, and a new MemoryStream holding its bytes is returned.
 */
namespace ContractManager.Services.Exporters
{
    using System.IO;
    using System.Linq;
    using Contract.Exporters;
    using Contract.QueryFilters;
    using ContractManager.Contract.Services;
    using Contract.Services.Program;
    using Utilities.Common;
    using Utilities.Helpers;

    /// <summary>
    /// Implements IProgramDetailedReportExporter on top of ExcelExporterBase. The base class
    /// supplies Workbook, HighlightedRow, DataRow, the SetValue overloads, MergeCells and the Style
    /// values; this class only decides which value goes in which row and column.
    /// </summary>
    public class ProgramDetailedReportExporter : ExcelExporterBase, IProgramDetailedReportExporter
    {
        #region Fields
        /// <summary>
        /// Export uses each of these services exactly once, to load one part of the report for the
        /// requested program.
        /// </summary>
        private readonly IProgramReportService _programReportService;
        private readonly ITermAndConditionService _termAndConditionService;
        private readonly IShowCauseCoreNoticeService _causeCoreNoticeService;
        private readonly IProgramHistoryService _historyService;
        private readonly IContractModService _contractModService;
        #endregion

        #region Constructors

        /// <summary>
        /// Stores the five dependencies as given, with no null checks. Export calls every one of
        /// them, so all five must be supplied before it runs.
        /// </summary>
        public ProgramDetailedReportExporter(IProgramReportService programReportService,ITermAndConditionService termAndConditionService,
            IShowCauseCoreNoticeService causeCoreNoticeService, IProgramHistoryService historyService, IContractModService contractModService)
        {
            _programReportService = programReportService;
            _termAndConditionService = termAndConditionService;
            _causeCoreNoticeService = causeCoreNoticeService;
            _historyService = historyService;
            _contractModService = contractModService;
        }

        #endregion

        #region Methods
        /// <summary>
        /// Builds the whole sheet for programId in one pass and returns its bytes. Row positions
        /// come only from the running counter i, so sections appear in the sheet in the order of
        /// the region blocks below. Moving or removing a block shifts every row after it.
        /// </summary>
        public MemoryStream Export(int programId)
        {
            // All five lookups run before any cell is written. programModel is dereferenced
            // without a null check, so a null result from DetailedReport throws
            // NullReferenceException at the title row.
            var programModel = _programReportService.DetailedReport(programId);
            // The three list queries are all scoped by the same programId and set ServerPaging to
            // false. Unlike the other two queries, the notice service is called with the bare id.
            var termAndCondition = _termAndConditionService.Get(new TermAndConditionQueryFilter { ProgramId = programId , ServerPaging = false});
            var showCauseCoreNotice = _causeCoreNoticeService.Get(programId);
            var history = _historyService.Get(new ProgramHistoryQueryFilter {ServerPaging = false, ProgramId = programId});
            var contractMods = _contractModService.Get(new ContractModQueryFilter { ProgramId = programId , ServerPaging = false });
            // The workbook is written into this stream at the end. A copy is returned, so the
            // caller does not depend on this instance, which the using block disposes.
            using (var stream = new MemoryStream())
            {
                // i is the zero-based index of the next sheet row to create. Each row helper call
                // takes i++, and each MergeCells call passes i - 1 to reach the row just created
                // or just skipped. The increments must therefore stay paired with those calls.
                var i = 0;
                // HighlightedRow gets 0 and i becomes 1, so MergeCells(i - 1, i - 1, 0, 5) targets
                // that same title row, across columns 0 to 5.
                var highlightedTitleRow = HighlightedRow(i++);
                SetValue(highlightedTitleRow, 0, $"Program - {programModel.Name}", Style.BoldTitle);
                MergeCells(i - 1, i - 1, 0, 5);
                // Advancing i without creating a row leaves row 1 empty as a spacer, which the
                // next call merges across the same six columns. General Information therefore
                // starts on row 2.
                i++;
                MergeCells(i - 1, i - 1, 0, 5);

                #region General Information
                // Trace: this title lands on row 2, its data row on row 3, and the spacer on row
                // 4, so Summary Information starts on row 5.
                var generalInformationRow = HighlightedRow(i++);
                SetValue(generalInformationRow, 0, $"General Information", Style.BoldCenteredWithBorder);
                MergeCells(i - 1, i - 1, 0, 5);

                // Two label/value pairs share one row. Labels go in columns 0 and 3 with
                // BoldUnderline, values go in columns 1 and 4 with DefaultWithBorder, and column 2
                // stays empty. Most fixed-field sections below use this layout.
                var generalInformationRow1 = DataRow(i++);
                SetValue(generalInformationRow1, 0, "Program Number :", Style.BoldUnderline);
                SetValue(generalInformationRow1, 1, programModel.ProgramNumber, Style.DefaultWithBorder);
                SetValue(generalInformationRow1, 3, "Phase:", Style.BoldUnderline);
                // Phase is read with ?., so a program with no phase passes null to SetValue
                // instead of throwing. Each ?.Name lookup in this method behaves the same way,
                // while plain properties such as ProgramNumber are passed as they are.
                SetValue(generalInformationRow1, 4, programModel.Phase?.Name, Style.DefaultWithBorder);

                i++;
                MergeCells(i - 1, i - 1, 0, 5);
                #endregion

                #region Summary Information
                var summaryInformationRow = HighlightedRow(i++);
                SetValue(summaryInformationRow, 0, $"Summary Information", Style.BoldCenteredWithBorder);
                MergeCells(i - 1, i - 1, 0, 5);

                // Summary Information takes three data rows (6, 7 and 8 in the trace) plus a
                // spacer on row 9, so Contract Types starts on row 10.
                var summaryInformationRow1 = DataRow(i++);
                SetValue(summaryInformationRow1, 0, "RPF #:", Style.BoldUnderline);
                SetValue(summaryInformationRow1, 1, programModel.RfpNumber, Style.DefaultWithBorder);
                SetValue(summaryInformationRow1, 3, "Letter Contract No #:", Style.BoldUnderline);
                SetValue(summaryInformationRow1, 4, programModel.LetterContractNumber, Style.DefaultWithBorder);

                var summaryInformationRow2 = DataRow(i++);
                SetValue(summaryInformationRow2, 0, "Prime Contract #:", Style.BoldUnderline);
                SetValue(summaryInformationRow2, 1, programModel.PrimeContractNumber, Style.DefaultWithBorder);
                SetValue(summaryInformationRow2, 3, "Contract Id #:", Style.BoldUnderline);
                SetValue(summaryInformationRow2, 4, programModel.ContractIdNumber, Style.DefaultWithBorder);

                var summaryInformationRow3 = DataRow(i++);
                SetValue(summaryInformationRow3, 0, "Role", Style.BoldUnderline);
                SetValue(summaryInformationRow3, 1, programModel.Role?.Name, Style.DefaultWithBorder);
                SetValue(summaryInformationRow3, 3, "Sub Contract #:", Style.BoldUnderline);
                SetValue(summaryInformationRow3, 4, programModel.SubContractNumber, Style.DefaultWithBorder);

                i++;
                MergeCells(i - 1, i - 1, 0, 5);
                #endregion

                #region Contract Types
                var contractTypesRow = HighlightedRow(i++);
                SetValue(contractTypesRow, 0, $"Contract Types", Style.BoldCenteredWithBorder);
                MergeCells(i - 1, i - 1, 0, 5);

                // List sections add a heading row under the title; in the trace, this row is 11
                // and list items start on row 12.
                var contractTypesHeadingRow = DataRow(i++);
                SetValue(contractTypesHeadingRow, 0, $"SNo.", Style.BoldUnderline);
                SetValue(contractTypesHeadingRow, 1, $"Contract Type", Style.BoldUnderline);

                // Select with an index pairs each item with its zero-based position, and the loop
                // writes one row per item. The section therefore takes its item count plus three
                // rows: title, heading and spacer. An empty collection leaves only the heading,
                // and the collection itself is not null-checked.
                foreach (var contractType in programModel.ContractTypes.Select((value, index) => new { index, value }))
                {
                    var contractTypesBodyRow = DataRow(i++);
                    // index + 1 gives a 1-based serial number, so the third item has index 2 and
                    // shows 3. It is passed as an int, not as text.
                    SetValue(contractTypesBodyRow, 0, contractType.index + 1, Style.DefaultWithBorder);
                    SetValue(contractTypesBodyRow, 1, contractType.value.Name, Style.DefaultWithBorder);
                }

                // The spacer row depends on the list length. With three contract types on rows 12
                // to 14, i is 15 here, the spacer is row 15, and Place Of Performances starts on
                // row 16.
                i++;
                MergeCells(i - 1, i - 1, 0, 5);
                #endregion

                #region Place Of Performance
                var placeOfPerformanceRow = HighlightedRow(i++);
                SetValue(placeOfPerformanceRow, 0, $"Place Of Performances", Style.BoldCenteredWithBorder);
                MergeCells(i - 1, i - 1, 0, 5);

                var placeOfPerformanceHeadingRow = DataRow(i++);
                SetValue(placeOfPerformanceHeadingRow, 0, $"SNo.", Style.BoldUnderline);
                SetValue(placeOfPerformanceHeadingRow, 1, $"Place", Style.BoldUnderline);

                // Same numbered-list pattern as Contract Types; each row shows only the place's
                // Name.
                foreach (var performancePlace in programModel.PerformancePlaces.Select((value, index) => new { index, value }))
                {
                    var placeOfPerformanceBodyRow = DataRow(i++);
                    SetValue(placeOfPerformanceBodyRow, 0, performancePlace.index + 1, Style.DefaultWithBorder);
                    SetValue(placeOfPerformanceBodyRow, 1, performancePlace.value.Name, Style.DefaultWithBorder);
                }

                i++;
                MergeCells(i - 1, i - 1, 0, 5);
                #endregion

                #region Award Basis
                var awardBasisRow = HighlightedRow(i++);
                SetValue(awardBasisRow, 0, $"Award Basis", Style.BoldCenteredWithBorder);
                MergeCells(i - 1, i - 1, 0, 5);

                var awardBasisRow1 = DataRow(i++);
                SetValue(awardBasisRow1, 0, "Award Basis", Style.BoldUnderline);
                // Both Award Basis and Competition are optional lookups; either one can be missing
                // without stopping the row from being written.
                SetValue(awardBasisRow1, 1, programModel.AwardBasis?.Name , Style.DefaultWithBorder);
                SetValue(awardBasisRow1, 3, "If task/delivery orders then competition is", Style.BoldUnderline);
                SetValue(awardBasisRow1, 4, programModel.Competition?.Name, Style.DefaultWithBorder);

                i++;
                MergeCells(i - 1, i - 1, 0, 5);
                #endregion

                #region Service Offering
                var serviceOfferingRow = HighlightedRow(i++);
                SetValue(serviceOfferingRow, 0, $"Service Offerings", Style.BoldCenteredWithBorder);
                MergeCells(i-1,i-1,0, 5);

                var serviceOfferingHeadingRow = DataRow(i++);
                SetValue(serviceOfferingHeadingRow, 0, $"SNo.", Style.BoldUnderline);
                SetValue(serviceOfferingHeadingRow, 1, $"Service Offering", Style.BoldUnderline);

                // Same numbered-list pattern again, two columns wide.
                foreach (var serviceOffering in programModel.ServiceOfferings.Select((value, index) => new { index, value }))
                {
                    var serviceOfferingBodyRow = DataRow(i++);
                    SetValue(serviceOfferingBodyRow, 0, serviceOffering.index + 1, Style.DefaultWithBorder);
                    SetValue(serviceOfferingBodyRow, 1, serviceOffering.value.Name, Style.DefaultWithBorder);
                }

                i++;
                MergeCells(i - 1, i - 1, 0, 5);
                #endregion

                #region Corporate Identifier
                // Cage Code, Corporate Duns and Corporate Location are all read with ?.Name, so
                // any of them may be absent.
                var corporateIdentifierRow = HighlightedRow(i++);
                SetValue(corporateIdentifierRow, 0, $"Corporate Identifier", Style.BoldCenteredWithBorder);
                MergeCells(i - 1, i - 1, 0, 5);

                var corporateIdentifierRow1 = DataRow(i++);
                SetValue(corporateIdentifierRow1, 0, "Cage Code", Style.BoldUnderline);
                SetValue(corporateIdentifierRow1, 1, programModel.CageCode?.Name,Style.DefaultWithBorder);
                SetValue(corporateIdentifierRow1, 3, "Corporate Duns", Style.BoldUnderline);
                SetValue(corporateIdentifierRow1, 4, programModel.CorporateDuns?.Name, Style.DefaultWithBorder);

                var corporateIdentifierRow2 = DataRow(i++);
                SetValue(corporateIdentifierRow2, 0, "Corporate Location", Style.BoldUnderline);
                SetValue(corporateIdentifierRow2, 1, programModel.CorporateLocation?.Name,Style.DefaultWithBorder);

                i++;
                MergeCells(i - 1, i - 1, 0, 5);
                #endregion

                #region Renewal
                var renewalRow = HighlightedRow(i++);
                SetValue(renewalRow, 0, $"Renewal", Style.BoldCenteredWithBorder);
                MergeCells(i - 1, i - 1, 0, 5);

                var renewalRow1 = DataRow(i++);
                SetValue(renewalRow1, 0, "Current Term Expires On:", Style.BoldUnderline);
                // Dates go through the SetValue overload that also takes
                // DateTimeHelper.DateStringType.Medium, which leaves formatting to the base class.
                // Each date cell in this method, including those in list rows, uses this same
                // Medium type.
                SetValue(renewalRow1, 1, programModel.CurrentTermExpiryDate, DateTimeHelper.DateStringType.Medium, Style.DefaultWithBorder);
                SetValue(renewalRow1, 3, "Next Notice Of Intent Due By:", Style.BoldUnderline);
                SetValue(renewalRow1, 4, programModel.NextNoticeDueBy, DateTimeHelper.DateStringType.Medium, Style.DefaultWithBorder);

                var renewalRow2 = DataRow(i++);
                SetValue(renewalRow2, 0, "Valid Exercise Requires(Day's Notice)", Style.BoldUnderline);
                // ExerciseRequired uses the plain overload and is written as its own value, not as
                // a date.
                SetValue(renewalRow2, 1, programModel.ExerciseRequired,Style.DefaultWithBorder);

                i++;
                MergeCells(i - 1, i - 1, 0, 5);
                #endregion

                #region Dates
                // Award Date stands alone on its row; the two start/end rows pair related dates in
                // columns 1 and 4.
                var datesRow = HighlightedRow(i++);
                SetValue(datesRow, 0, $"Dates", Style.BoldCenteredWithBorder);
                MergeCells(i - 1, i - 1, 0, 5);

                var datesRow1 = DataRow(i++);
                SetValue(datesRow1, 0, "Award Date", Style.BoldUnderline);
                SetValue(datesRow1, 1, programModel.AwardDate,  DateTimeHelper.DateStringType.Medium, Style.DefaultWithBorder);
                
                var datesRow2 = DataRow(i++);
                SetValue(datesRow2, 0, "Max Term Start Date", Style.BoldUnderline);
                SetValue(datesRow2, 1, programModel.MaxTermStartDate, DateTimeHelper.DateStringType.Medium, Style.DefaultWithBorder);
                SetValue(datesRow2, 3, "Max Term End Date", Style.BoldUnderline);
                SetValue(datesRow2, 4, programModel.MaxTermEndDate, DateTimeHelper.DateStringType.Medium, Style.DefaultWithBorder);

                var datesRow3 = DataRow(i++);
                SetValue(datesRow3, 0, "Base Period Start Date", Style.BoldUnderline);
                SetValue(datesRow3, 1, programModel.BasePeriodStartDate, DateTimeHelper.DateStringType.Medium, Style.DefaultWithBorder);
                SetValue(datesRow3, 3, "Base Period End Date", Style.BoldUnderline);
                SetValue(datesRow3, 4, programModel.BasePeriodEndDate, DateTimeHelper.DateStringType.Medium, Style.DefaultWithBorder);

                i++;
                MergeCells(i - 1, i - 1, 0, 5);
                #endregion

                #region Option Periods
                var optionPeriodsRow = HighlightedRow(i++);
                SetValue(optionPeriodsRow, 0, $"Option Periods", Style.BoldCenteredWithBorder);
                MergeCells(i - 1, i - 1, 0, 5);

                // Option periods use four columns (serial, Number, Start Date, End Date), so
                // columns 4 and 5 stay empty in these rows.
                var optionPeriodHeadingRow = DataRow(i++);
                SetValue(optionPeriodHeadingRow, 0, $"SNo.", Style.BoldUnderline);
                SetValue(optionPeriodHeadingRow, 1, "Number", Style.BoldUnderline);
                SetValue(optionPeriodHeadingRow, 2, "Start Date", Style.BoldUnderline);
                SetValue(optionPeriodHeadingRow, 3, "End Date", Style.BoldUnderline);

                foreach (var optionPeriod in programModel.OptionPeriods.Select((value, index) => new { index, value }))
                {
                    var optionPeriodBodyRow = DataRow(i++);
                    SetValue(optionPeriodBodyRow, 0, optionPeriod.index+1, Style.DefaultWithBorder);
                    SetValue(optionPeriodBodyRow, 1, optionPeriod.value.Number, Style.DefaultWithBorder);
                    // Start and end dates use the Medium date overload, like the fixed date fields
                    // above.
                    SetValue(optionPeriodBodyRow, 2, optionPeriod.value.StartDate, DateTimeHelper.DateStringType.Medium, Style.DefaultWithBorder);
                    SetValue(optionPeriodBodyRow, 3, optionPeriod.value.EndDate, DateTimeHelper.DateStringType.Medium, Style.DefaultWithBorder);
                }

                i++;
                MergeCells(i - 1, i - 1, 0, 5);
                #endregion

                #region Procurement Regulations
                var procurementRegulationsRow = HighlightedRow(i++);
                SetValue(procurementRegulationsRow, 0, $"Procurement Regulations", Style.BoldCenteredWithBorder);
                MergeCells(i - 1, i - 1, 0, 5);

                // Three columns are used here: serial number, regulation name and free-text notes.
                var procurementRegulationsHeadingRow = DataRow(i++);
                SetValue(procurementRegulationsHeadingRow, 0, $"SNo.", Style.BoldUnderline);
                SetValue(procurementRegulationsHeadingRow, 1, "Regulation", Style.BoldUnderline);
                SetValue(procurementRegulationsHeadingRow, 2, "Notes", Style.BoldUnderline);

                // ProcurmentRegulations is the model's property as spelled. Each item's Regulation
                // is optional, and Notes is written as it is.
                foreach (var programProcurementRegulation in programModel.ProcurmentRegulations.Select((value, index) => new { index, value }))
                {
                    var procurementRegulationsBodyRow = DataRow(i++);
                    SetValue(procurementRegulationsBodyRow, 0, programProcurementRegulation.index + 1, Style.DefaultWithBorder);
                    SetValue(procurementRegulationsBodyRow, 1, programProcurementRegulation.value.Regulation?.Name, Style.DefaultWithBorder);
                    SetValue(procurementRegulationsBodyRow, 2, programProcurementRegulation.value.Notes, Style.DefaultWithBorder);
                }

                i++;
                MergeCells(i - 1, i - 1, 0, 5);
                #endregion

                #region Owners
                var ownersRow = HighlightedRow(i++);
                SetValue(ownersRow, 0, $"Owners", Style.BoldCenteredWithBorder);
                MergeCells(i - 1, i - 1, 0, 5);

                // The owner rows show a full name and the owner's role name.
                var ownersHeadingRow = DataRow(i++);
                SetValue(ownersHeadingRow, 0, $"SNo.", Style.BoldUnderline);
                SetValue(ownersHeadingRow, 1, "Owner", Style.BoldUnderline);
                SetValue(ownersHeadingRow, 2, "Type", Style.BoldUnderline);

                foreach (var programOwner in programModel.Owners.Select((value, index) => new { index, value }))
                {
                    var ownersBodyRow = DataRow(i++);
                    SetValue(ownersBodyRow, 0, programOwner.index + 1, Style.DefaultWithBorder);
                    // The name is built by interpolating first and last names with a space between
                    // them. User and Contact are dereferenced without ?., so an owner with a null
                    // User or Contact throws NullReferenceException and stops the whole export.
                    SetValue(ownersBodyRow, 1, $"{programOwner.value.User.Contact.FirstName} {programOwner.value.User.Contact.LastName}", Style.DefaultWithBorder);
                    SetValue(ownersBodyRow, 2, programOwner.value.Role?.Name, Style.DefaultWithBorder);
                }

                i++;
                MergeCells(i - 1, i - 1, 0, 5);
                #endregion

                #region Affiliations
                // Each affiliation row shows its type and the linked program's name; both are
                // optional lookups.
                var affiliatedProgramRow = HighlightedRow(i++);
                SetValue(affiliatedProgramRow, 0, $"Affiliations", Style.BoldCenteredWithBorder);
                MergeCells(i - 1, i - 1, 0, 5);

                var affiliatedProgramHeadingRow = DataRow(i++);
                SetValue(affiliatedProgramHeadingRow, 0, $"SNo.", Style.BoldUnderline);
                SetValue(affiliatedProgramHeadingRow, 1, "Affiliation Type", Style.BoldUnderline);
                SetValue(affiliatedProgramHeadingRow, 2, "Program Name", Style.BoldUnderline);

                foreach (var affiliatedProgram in programModel.AffiliatedPrograms.Select((value, index) => new { index, value }))
                {
                    var affiliatedProgramBodyRow = DataRow(i++);
                    SetValue(affiliatedProgramBodyRow, 0, affiliatedProgram.index + 1, Style.DefaultWithBorder);
                    SetValue(affiliatedProgramBodyRow, 1, affiliatedProgram.value.AffiliationType?.Name, Style.DefaultWithBorder);
                    SetValue(affiliatedProgramBodyRow, 2, affiliatedProgram.value.AffiliatedProgram?.Name, Style.DefaultWithBorder);
                }
                #endregion

                #region Financial Control Data
                // This section has a single label/value row for the responsibility center.
                var financialControlDataRow = HighlightedRow(i++);
                SetValue(financialControlDataRow, 0, $"Financial Control Data", Style.BoldCenteredWithBorder);
                MergeCells(i - 1, i - 1, 0, 5);

                var financialControlDataRow1 = DataRow(i++);
                SetValue(financialControlDataRow1, 0, "Responsibility Center:", Style.BoldUnderline);
                SetValue(financialControlDataRow1, 1, programModel.ResponsibilityCenter, Style.DefaultWithBorder);
                #endregion

                #region Payment Information
                // The Payment Information row pairs the payment office's name with the special
                // billing provisions text.
                var paymentInformationRow = HighlightedRow(i++);
                SetValue(paymentInformationRow, 0, $"Payment Information", Style.BoldCenteredWithBorder);
                MergeCells(i - 1, i - 1, 0, 5);

                var paymentInformationRow1 = DataRow(i++);
                SetValue(paymentInformationRow1, 0, "Payment Office", Style.BoldUnderline);
                // If PaymentOffice is null, both ?. lookups yield null, and interpolation renders
                // null as empty text, so the cell receives a single space rather than null. With
                // the first name "A" and the last name "B", it receives "A B".
                SetValue(paymentInformationRow1, 1, $"{programModel.PaymentOffice?.FirstName} {programModel.PaymentOffice?.LastName}", Style.DefaultWithBorder);
                SetValue(paymentInformationRow1, 3, "Special Billing Provisions", Style.BoldUnderline);
                SetValue(paymentInformationRow1, 4, programModel.SpecialBillingProvisions,Style.DefaultWithBorder);

                i++;
                MergeCells(i - 1, i - 1, 0, 5);
                #endregion

                #region Mechanics
                // Authorized Users is written as it is, while Contract Ordering is an optional
                // lookup read through ?.Name.
                var mechanicsRow = HighlightedRow(i++);
                SetValue(mechanicsRow, 0, $"Mechanics", Style.BoldCenteredWithBorder);
                MergeCells(i - 1, i - 1, 0, 5);

                var mechanicsRow1 = DataRow(i++);
                SetValue(mechanicsRow1, 0, "Authorized Users", Style.BoldUnderline);
                SetValue(mechanicsRow1, 1, programModel.AuthrizedUsers, Style.DefaultWithBorder);
                SetValue(mechanicsRow1, 3, "Contract Ordering", Style.BoldUnderline);
                SetValue(mechanicsRow1, 4, programModel.ContractOrdering?.Name, Style.DefaultWithBorder);

                i++;
                MergeCells(i - 1, i - 1, 0, 5);
                #endregion

                #region Financial
                // The three monetary values each get their own row and use the plain overload, so
                // their cell form is left to the base class.
                var financialRow = HighlightedRow(i++);
                SetValue(financialRow, 0, $"Financial", Style.BoldCenteredWithBorder);
                MergeCells(i - 1, i - 1, 0, 5);

                var financialRow1 = DataRow(i++);
                SetValue(financialRow1, 0, "Original Estimated Life-cycle Contract Value", Style.BoldUnderline);
                SetValue(financialRow1, 1, programModel.OriginalEstimatedLifeCycleContractValue, Style.DefaultWithBorder);

                var financialRow2 = DataRow(i++);
                SetValue(financialRow2, 0, "Current Estimated Life-cycle Contract Value", Style.BoldUnderline);
                SetValue(financialRow2, 1, programModel.CurrentEstimatedLifeCycleContractValue, Style.DefaultWithBorder);

                var financialRow3 = DataRow(i++);
                SetValue(financialRow3, 0, "Current Obligated Value", Style.BoldUnderline);
                SetValue(financialRow3, 1, programModel.CurrentObligatedFunds, Style.DefaultWithBorder);

                i++;
                MergeCells(i - 1, i - 1, 0, 5);

                #endregion

                #region Terms and Conditions
                // From here on, the lists come from the service results loaded at the start rather
                // than from programModel, except Orders.
                var termAndConditionRow = HighlightedRow(i++);
                SetValue(termAndConditionRow, 0, $"Terms and Conditions", Style.BoldCenteredWithBorder);
                MergeCells(i - 1, i - 1, 0, 5);

                // The earlier list sections create their heading rows with DataRow. The headings
                // for Terms and Conditions, History, Contract Mods and Orders are created with
                // HighlightedRow instead, though their cells use the same BoldUnderline style.
                var termAndConditionHeadingRow = HighlightedRow(i++);
                SetValue(termAndConditionHeadingRow, 0, $"SNo.", Style.BoldUnderline);
                SetValue(termAndConditionHeadingRow, 1, "Name", Style.BoldUnderline);
                SetValue(termAndConditionHeadingRow, 2, "Description", Style.BoldUnderline);
                SetValue(termAndConditionHeadingRow, 3, "Date", Style.BoldUnderline);

                // termAndCondition, history and contractMods come from their own services and are
                // walked through their Data property. The other lists hang directly off
                // programModel.
                foreach (var termAndConditionModel in termAndCondition.Data.Select((value, index) => new { index, value }))
                {
                    // Term is optional and read with ?.Name. Description is text, and Date uses
                    // the Medium date overload.
                    var termAndConditionBodyRow = DataRow(i++);
                    SetValue(termAndConditionBodyRow, 0, termAndConditionModel.index + 1, Style.DefaultWithBorder);
                    SetValue(termAndConditionBodyRow, 1, termAndConditionModel.value.Term?.Name, Style.DefaultWithBorder);
                    SetValue(termAndConditionBodyRow, 2, termAndConditionModel.value.Description, Style.DefaultWithBorder);
                    SetValue(termAndConditionBodyRow, 3, termAndConditionModel.value.Date, DateTimeHelper.DateStringType.Medium, Style.DefaultWithBorder);
                }

                i++;
                MergeCells(i - 1, i - 1, 0, 5);
                #endregion

                #region History
                // History rows show date, description and who last modified the entry.
                var historyRow = HighlightedRow(i++);
                SetValue(historyRow, 0, $"History", Style.BoldCenteredWithBorder);
                MergeCells(i - 1, i - 1, 0, 5);

                var historyHeadingRow = HighlightedRow(i++);
                SetValue(historyHeadingRow, 0, $"SNo.", Style.BoldUnderline);
                SetValue(historyHeadingRow, 1, "Date", Style.BoldUnderline);
                SetValue(historyHeadingRow, 2, "Description", Style.BoldUnderline);
                SetValue(historyHeadingRow, 3, "Last Modified By", Style.BoldUnderline);

                // Discription is the history item's property as spelled.
                foreach (var programHistory in history.Data.Select((value, index) => new { index, value }))
                {
                    var historyBodyRow = DataRow(i++);
                    SetValue(historyBodyRow, 0, programHistory.index + 1, Style.DefaultWithBorder);
                    SetValue(historyBodyRow, 1, programHistory.value.Date, DateTimeHelper.DateStringType.Medium, Style.DefaultWithBorder);
                    SetValue(historyBodyRow, 2, programHistory.value.Discription, Style.DefaultWithBorder);
                    // Only the first link is null-conditional. When LastModifiedBy is null, the
                    // whole chain is null and the cell gets " ". When LastModifiedBy is set but
                    // its Contact is null, .FirstName throws.
                    SetValue(historyBodyRow, 3, $"{programHistory.value.LastModifiedBy?.Contact.FirstName} {programHistory.value.LastModifiedBy?.Contact.LastName}", Style.DefaultWithBorder);
                }

                i++;
                MergeCells(i - 1, i - 1, 0, 5);
                #endregion

                #region Show cause/Cure Notice
                // This section reads a single notice record, not a list, so it always writes
                // exactly two data rows.
                var showCauseCureNoticeRow = HighlightedRow(i++);
                SetValue(showCauseCureNoticeRow, 0, $"Show Cause /Cure Notice", Style.BoldCenteredWithBorder);
                MergeCells(i - 1, i - 1, 0, 5);

                var showCauseCureNoticeRow1 = DataRow(i++);
                SetValue(showCauseCureNoticeRow1, 0, "Show Cause/Cure Notice", Style.BoldUnderline);
                // showCauseCoreNotice is used without a null check. ?.ToString() passes null when
                // ShowCauseCoreNotice has no value and its text form otherwise.
                SetValue(showCauseCureNoticeRow1, 1, showCauseCoreNotice.ShowCauseCoreNotice?.ToString(), Style.DefaultWithBorder);
                SetValue(showCauseCureNoticeRow1, 3, "Show Cause/Cure Notice Date", Style.BoldUnderline);
                SetValue(showCauseCureNoticeRow1, 4, showCauseCoreNotice.ShowCauseCoreNoticeDate, DateTimeHelper.DateStringType.Medium, Style.DefaultWithBorder);

                var showCauseCureNoticeRow2 = DataRow(i++);
                SetValue(showCauseCureNoticeRow2, 0, "Actions", Style.BoldUnderline);
                SetValue(showCauseCureNoticeRow2, 1, showCauseCoreNotice.Actions, Style.DefaultWithBorder);

                i++;
                MergeCells(i - 1, i - 1, 0, 5);

                #endregion

                #region Contract Mods
                // Contract mods follow the numbered-list pattern, with the effective date in
                // column 3.
                var contractModsRow = HighlightedRow(i++);
                SetValue(contractModsRow, 0, $"Contract Mods", Style.BoldCenteredWithBorder);
                MergeCells(i - 1, i - 1, 0, 5);

                var contractModsHeadingRow = HighlightedRow(i++);
                SetValue(contractModsHeadingRow, 0, $"SNo.", Style.BoldUnderline);
                SetValue(contractModsHeadingRow, 1, "Contract Mod #", Style.BoldUnderline);
                SetValue(contractModsHeadingRow, 2, "Change Type", Style.BoldUnderline);
                SetValue(contractModsHeadingRow, 3, "Effective Date", Style.BoldUnderline);

                // Rows are numbered in the order the contract mod service returned them; the
                // exporter does not sort them.
                foreach (var contractMod in contractMods.Data.Select((value, index) => new { index, value }))
                {
                    var contractModsBodyRow = DataRow(i++);
                    SetValue(contractModsBodyRow, 0, contractMod.index + 1, Style.DefaultWithBorder);
                    SetValue(contractModsBodyRow, 1, contractMod.value.ContractModNumber, Style.DefaultWithBorder);
                    SetValue(contractModsBodyRow, 2, contractMod.value.ChangeType?.Name, Style.DefaultWithBorder);
                    SetValue(contractModsBodyRow, 3, contractMod.value.EffectiveDate, DateTimeHelper.DateStringType.Medium, Style.DefaultWithBorder);
                }
                i++;
                MergeCells(i - 1, i - 1, 0, 5);
                #endregion

                #region Orders

                // Orders are read from programModel.Orders, the last section in the sheet.
                var ordersRow = HighlightedRow(i++);
                SetValue(ordersRow, 0, $"Orders", Style.BoldCenteredWithBorder);
                MergeCells(i - 1, i - 1, 0, 5);

                var ordersHeadingRow = HighlightedRow(i++);
                SetValue(ordersHeadingRow, 0, $"SNo.", Style.BoldUnderline);
                SetValue(ordersHeadingRow, 1, "Name", Style.BoldUnderline);
                SetValue(ordersHeadingRow, 2, "Pop To", Style.BoldUnderline);
                SetValue(ordersHeadingRow, 3, "Description", Style.BoldUnderline);

                foreach (var order in programModel.Orders.Select((value, index) => new { index, value }))
                {
                    var ordersBodyRow = DataRow(i++);
                    SetValue(ordersBodyRow, 0, order.index + 1, Style.DefaultWithBorder);
                    SetValue(ordersBodyRow, 1, order.value.OrderNo, Style.DefaultWithBorder);
                    // The column headed "Name" shows OrderNo, and PopTo is written as a Medium
                    // date.
                    SetValue(ordersBodyRow, 2, order.value.PopTo, DateTimeHelper.DateStringType.Medium, Style.DefaultWithBorder);
                    SetValue(ordersBodyRow, 3, order.value.Description, Style.DefaultWithBorder);
                }

                i++;
                MergeCells(i - 1, i - 1, 0, 5);

                #endregion

                // Write serializes everything set through the base-class helpers into stream, so
                // it must follow the last SetValue and MergeCells call. Cells added after this
                // line would not be in the output.
                Workbook.Write(stream);
                // ToArray copies the written bytes into a new stream whose position is 0, so the
                // caller can read it from the start. The using block then disposes the original,
                // and the caller owns the returned copy.
                return new MemoryStream(stream.ToArray());
            }
        }
        #endregion
    }
}
