/*
 * Paged financial report query holding an optional less-than bound and an optional greater-than
 * bound for each of the three money values in ProgramFinancialReportModel. All six bounds are
 * nullable, so any of them can be left unset.
 */
using ContractManager.Contract.Common;

namespace ContractManager.Contract.QueryFilters
{
    public class ProgramFinancialReportQueryFilter : PageQueryFiterBase
    {
        public decimal? OriginalEstimatedLifeCycleContractValueLessThan { get; set; }
        public decimal? CurrentObligatedFundsLessThan { get; set; }
        public decimal? CurrentEstimatedLifeCycleContractValueLessThan { get; set; }

        public decimal? OriginalEstimatedLifeCycleContractValueGreaterThan { get; set; }
        public decimal? CurrentObligatedFundsGreaterThan { get; set; }
        public decimal? CurrentEstimatedLifeCycleContractValueGreaterThan { get; set; }
    }
}
