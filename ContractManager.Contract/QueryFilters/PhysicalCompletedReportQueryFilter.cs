/*
 * Paged report query bounded by an optional pop end date range; either end of the range may be
 * null.
 */
using ContractManager.Contract.Common;
using System;

namespace ContractManager.Contract.QueryFilters
{
    public class PhysicalCompletedReportQueryFilter : PageQueryFiterBase
    {
        public DateTime? PopEndDateFrom { get; set; }
        public DateTime? PopEndDateTill { get; set; }
    }
}
