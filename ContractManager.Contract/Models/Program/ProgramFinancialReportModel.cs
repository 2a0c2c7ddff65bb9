/*
 * Program id and name with three optional contract values: the original and current estimated life
 * cycle values and the current obligated funds.
 */
using ContractManager.Contract.Common;

namespace ContractManager.Contract.Models.Program
{
    public class ProgramFinancialReportModel : GenericIdAndNameModel<int>
    {
        public decimal? OriginalEstimatedLifeCycleContractValue { get; set; }
        public decimal? CurrentObligatedFunds { get; set; }
        public decimal? CurrentEstimatedLifeCycleContractValue { get; set; }

    }
}
