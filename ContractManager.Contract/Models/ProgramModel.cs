/*
 * The full program record: identity numbers, lookup-typed classifications, key dates, money
 * values, contacts, and child lists such as orders, owners and option periods. Most
 * classifications are id-and-name lookup models. A few fields, ContractType, Terms and
 * MainAssignee, are plain strings, and ContractType sits beside the ContractTypes list. Dates and
 * amounts are nullable, so absent values stay null.
 */
using ContractManager.Contract.Common;
using System;
using System.Collections.Generic;

namespace ContractManager.Contract.Models
{
    public class ProgramModel : GenericIdAndNameModel<int>
    {
        public String ProgramNumber { get; set; }
        public ProgramPhaseTypeModel Phase { get; set; }
        public AwardingAgencyModel AwardingAgency { get; set; }
        public DepartmentOfRecordsCoordinatorModel DepartmentOfRecordsCoordinator { get; set; }
        public AwardingOfficeModel AwardingOffice { get; set; }
        public InventoriedByModel InventoriedBy { get; set; }
        public PrimeContractorModel PrimeContractor { get; set; }
        public string RfpNumber { get; set; }
        public string LetterContractNumber { get; set; }
        public string ContractIdNumber { get; set; }
        public string PrimeContractNumber { get; set; }
        public string SubContractNumber { get; set; }
        public RoleModel Role { get; set; }
        public CompetitionModel Competition { get; set; }
        public AwardBasisModel AwardBasis { get; set; }
        public CorporateLocationModel CorporateLocation { get; set; }
        public CorporateDunsModel CorporateDuns { get; set; }
        public CageCodeModel CageCode { get; set; }
        public DateTime? CurrentTermExpiryDate { get; set; }

        public DateTime? NextNoticeDueBy { get; set; }
        public string ExerciseRequired { get; set; }
        public DateTime? AwardDate { get; set; }
        public DateTime? MaxTermStartDate { get; set; }
        public DateTime? MaxTermEndDate { get; set; }
        public DateTime? BasePeriodStartDate { get; set; }
        public DateTime? BasePeriodEndDate { get; set; }
        public string ResponsibilityCenter { get; set; }
        public string SpecialBillingProvisions { get; set; }
        public string AuthrizedUsers { get; set; }
        /// <summary>
        /// The same three names appear in ProgramFinancialReportModel, and as less-than and
        /// greater-than bounds in ProgramFinancialReportQueryFilter.
        /// </summary>
        public decimal? OriginalEstimatedLifeCycleContractValue { get; set; }
        public decimal? CurrentObligatedFunds { get; set; }
        public decimal? CurrentEstimatedLifeCycleContractValue { get; set; }
        public ContactModel PaymentOffice { get; set; }
        public ContractOrderingModel ContractOrdering { get; set; }
        public DateTime? DateCreated { get; set; }
        public DateTime? DateModified { get; set; }
        /// <summary>
        /// ContractTypes holds lookup entries, while ContractType near the end is a separate plain
        /// string; this type does not tie the two together.
        /// </summary>
        public IList<ContractTypeModel> ContractTypes { get; set; }
        public IList<PerformancePlaceModel> PerformancePlaces { get; set; }
        public IList<ServiceOfferingModel> ServiceOfferings { get; set; }
        public IList<AffiliatedProgramModel> AffiliatedPrograms { get; set; }
        public IList<OptionPeriodModel> OptionPeriods { get; set; }
        public IList<ProgramProcurementRegulationModel> ProcurmentRegulations { get; set; }
        public IList<ProgramOwnerModel> Owners { get; set; }
        /// <summary>
        /// Orders embed full OrderModel objects; each of these refers back to a
        /// ProgramSummaryModel, not to a full ProgramModel.
        /// </summary>
        public IList<OrderModel> Orders { get; set; }
        public string Terms { get; set; }
        public string MainAssignee { get; set; }
        public string ContractType { get; set; }
    }

}
