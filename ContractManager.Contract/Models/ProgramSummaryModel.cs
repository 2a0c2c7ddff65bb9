/*
 * Short program view with id, name, the program, prime and sub contract numbers, optional max term
 * dates and a main assignee string. OrderModel and AffiliatedProgramModel refer to programs
 * through this type.
 */
using System;
using ContractManager.Contract.Common;

namespace ContractManager.Contract.Models
{
    public class ProgramSummaryModel : GenericIdAndNameModel<int>
    {
        public string ProgramNumber { get; set; }

        public string PrimeContractNumber { get; set; }

        public string SubContractNumber { get; set; }

        public DateTime? MaxTermStartDate { get; set; }

        public DateTime? MaxTermEndDate { get; set; }

        public string MainAssignee { get; set; }
    }
}
