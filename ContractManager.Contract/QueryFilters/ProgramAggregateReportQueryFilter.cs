/*
 * Aggregate report query with the term ids and the phase ids each held in one string, plus a
 * report name.
 */
using ContractManager.Contract.Common;

namespace ContractManager.Contract.QueryFilters
{
    public class ProgramAggregateReportQueryFilter : PageQueryFiterBase
    {
        public string TermsIds { get; set; }
        public string PhaseIds { get; set; }
        public string  ReportName { get; set; }
    }
}
