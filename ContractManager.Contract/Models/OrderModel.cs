/*
 * An order under a program: its identifiers, dates, classification lookups, cumulative money
 * figures, limit-of-funds settings, contacts and modifications. Nullable dates and amounts let any
 * of them be absent. The program appears only as a summary, and each modification points back to
 * its order, so the object graph can be cyclic.
 */
using System;
using System.Collections.Generic;
using ContractManager.Contract.Common;

namespace ContractManager.Contract.Models
{
    public class OrderModel : GenericIdModel<int>
    {
        public string OrderNo { get; set; }
        public string RespCenter { get; set; }
        public DateTime? EffactiveDate { get; set; }
        public DateTime? PopFrom { get; set; }
        public DateTime? PopTo { get; set; }
        public DateTime? PerposalDate { get; set; }
        public OrderScopeModel OrderScope { get; set; }
        public ContactModel Customer { get; set; }
        public OrderTypeModel OrderType { get; set; }

        /// <summary>
        /// Money fields are decimal?, so null means the value was not set, which is distinct from
        /// zero.
        /// </summary>
        public decimal? ObligatedAmount { get; set; }
        public decimal? FixedPriceCommulative { get; set; }
        public decimal? CostCommulative { get; set; }
        public decimal? FeeCommulative { get; set; }
        public decimal? TotalCommulative { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// The limit of funds is held both as a percent and as an amount, set independently, with a
        /// notification date stored alongside them.
        /// </summary>
        public decimal? LimitofFundsPercent { get; set; }
        public decimal? LimitofFundsAmount { get; set; }
        public DateTime? LimitofFundsNotification { get; set; }
        public ContactModel ContractAdmin { get; set; }
        public ContactModel ContractAdminBackup { get; set; }
        public ContactModel PaymentOffice { get; set; }
        public bool? SecurityRequirements { get; set; }
        public string SecurityRequirementNotes { get; set; }
        public ProgramSummaryModel Program { get; set; }
        public IList<OrderModificationModel> OrderModifications { get; set; }
        public IList<ContactModel> ContractingOfficers { get; set; }
        public IList<ContactModel> AccountManagers { get; set; }
    }
}
