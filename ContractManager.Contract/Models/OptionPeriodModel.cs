/*
 * A numbered option period with optional start and end dates; Number is held as text, not as an
 * integer.
 */
using System;
using ContractManager.Contract.Common;

namespace ContractManager.Contract.Models
{
    public class OptionPeriodModel : GenericIdModel<int>
    {
        public string Number { get; set; }
        public DateTime? StartDate { get; set; }
        public DateTime? EndDate { get; set; }
    }
}
