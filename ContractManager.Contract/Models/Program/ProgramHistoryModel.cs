/*
 * One history entry for a program: an optional date, a summary of the user who last modified it,
 * and a description string.
 */
using ContractManager.Contract.Common;
using System;

namespace ContractManager.Contract.Models.Program
{
    public class ProgramHistoryModel : GenericIdModel<int>
    {
        public DateTime? Date { get; set; }
        public UserSummaryModel LastModifiedBy { get; set; }
        public string Discription { get; set; }
        public GenericIdModel<int> Program { get; set; }
    }
}
