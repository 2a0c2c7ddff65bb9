/*
 * One modification to an order. For each of the obligated, fixed price, cost and fee amounts it
 * keeps three fields: the entered amount, a calculated amount and an adjustment-type string.
 * TotalAmount has only a single value.
 */
using System;
using System.Collections.Generic;

namespace ContractManager.Contract.Models
{
    public class OrderModificationModel
    {
        public int Id { get; set; }
        public string ModificationNo { get; set; }
        public string RepsCenter { get; set; }
        public Nullable<System.DateTime> EffactiveDate { get; set; }
        public Nullable<System.DateTime> PopFrom { get; set; }
        public Nullable<System.DateTime> PopTo { get; set; }
        /// <summary>
        /// This type does no arithmetic. For example, ObligatedAmount, CalculatedObligatedAmount
        /// and ObligatedAmountAdjustmentType are three separate settable values, and nothing here
        /// keeps them in step.
        /// </summary>
        public Nullable<decimal> ObligatedAmount { get; set; }
        public Nullable<decimal> CalculatedObligatedAmount { get; set; }
        public string ObligatedAmountAdjustmentType { get; set; }
        public Nullable<decimal> FixedPriceAmount { get; set; }
        public Nullable<decimal> CalculatedFixedPriceAmount { get; set; }
        public string FixedPriceAmountAdjustmentType { get; set; }
        public Nullable<decimal> CostAmount { get; set; }
        public Nullable<decimal> CalculatedCostAmount { get; set; }
        public string CostAmountAdjustmentType { get; set; }
        public Nullable<decimal> FeeAmount { get; set; }
        public Nullable<decimal> CalculatedFeeAmount { get; set; }
        public string FeeAmountAdjustmentType { get; set; }
        public Nullable<decimal> TotalAmount { get; set; }        
        public string Description { get; set; }
        public Nullable<System.DateTime> PerposalDate { get; set; }
        public ChangeTypeModel ChangeType { get; set; }
        public IList<ChangeMadeModel> ChangeMades { get; set; }
        public OrderTypeModel OrderType { get; set; }
        public OrderScopeModel OrderScope { get; set; }
        /// <summary>
        /// Back-reference to the parent order, whose OrderModifications list may in turn contain
        /// this object.
        /// </summary>
        public OrderModel Order { get; set; }

    }
}
