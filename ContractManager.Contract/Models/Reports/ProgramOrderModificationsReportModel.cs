/*
 * Row for a program-level report: program identity and numbers, the award and max term dates, its
 * orders and the program's owners. The orders are full OrderModel objects, so each one carries its
 * own modification list.
 */
using System;
using System.Collections.Generic;

namespace ContractManager.Contract.Models.Reports
{
    public class ProgramOrderModificationsReportModel
    {
        public int Id { get; set; }

        public string ProgramName { get; set; }

        public string ProgramNumber { get; set; }

        public string PrimeContractNumber { get; set; }
        public DateTime? AwardDate { get; set; }

        public DateTime? MaxTermStartDate { get; set; }

        public DateTime? MaxTermEndDate { get; set; }

        public IList<OrderModel> Orders { get; set; }

        public IList<ProgramOwnerModel> ProgramOwners { get; set; }
    }
}
