/*
 * Holds one modification of an order: its dates, four amounts that each have an adjustment-type
 * string and a calculated value, and links to the order, its type, scope and change type, and the
 * users who created and last changed it. Two static helpers work on it. Delete only clears
 * IsActive, and Get finds a still-active modification by number within one order.
 */
using ContractManager.Entities.Common;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ContractManager.Entities
{
    using System;
    using System.Collections.Generic;

    public class OrderModification
    {
        /// <summary>
        /// Starts ChangeMades as an empty set, so code can add to it on a new instance without a
        /// null check.
        /// </summary>
        public OrderModification()
        {
            this.ChangeMades = new HashSet<ChangeMade>();
        }

        public int Id { get; set; }
        public string ModificationNo { get; set; }
        public Nullable<System.DateTime> EffactiveDate { get; set; }
        public Nullable<System.DateTime> PopFrom { get; set; }
        public Nullable<System.DateTime> PopTo { get; set; }
        public string Description { get; set; }
        public Nullable<System.DateTime> DateCreated { get; set; }
        public Nullable<int> CreatedById { get; set; }
        public Nullable<int> OrderType_Id { get; set; }
        public Nullable<int> Scope_Id { get; set; }
        public int Order_Id { get; set; }
        public Nullable<System.DateTime> DateModified { get; set; }
        public Nullable<int> ModifiedById { get; set; }
        public Nullable<System.DateTime> PerposalDate { get; set; }
        /// <summary>
        /// Defaults to false on a new instance, so Get does not find a modification until this is
        /// set to true.
        /// </summary>
        public bool IsActive { get; set; }
        public Nullable<decimal> ObligatedAmount { get; set; }
        public Nullable<decimal> FixedPriceAmount { get; set; }
        public Nullable<decimal> CostAmount { get; set; }
        public Nullable<decimal> FeeAmount { get; set; }
        public Nullable<int> ChangeType_Id { get; set; }
        public string ObligatedAmountAdjustmentType { get; set; }
        public string FixedPriceAmountAdjustmentType { get; set; }
        public string CostAmountAdjustmentType { get; set; }
        public string FeeAmountAdjustmentType { get; set; }
        public Nullable<decimal> CalculatedFeeAmount { get; set; }
        public Nullable<decimal> CalculatedCostAmount { get; set; }
        public Nullable<decimal> CalculatedFixedPriceAmount { get; set; }
        public Nullable<decimal> CalculatedObligatedAmount { get; set; }
    
        public virtual User CreatedBy { get; set; }
        public virtual Order Order { get; set; }
        public virtual OrderType OrderType { get; set; }
        public virtual OrderScope OrderScope { get; set; }
        public virtual User ModifiedBy { get; set; }
        public virtual ICollection<ChangeMade> ChangeMades { get; set; }
        public virtual ChangeType ChangeType { get; set; }


        /// <summary>
        /// Soft delete: the row stays and only IsActive turns false. Nothing is saved here, so the
        /// change lasts only if the caller saves the scope.
        /// </summary>
        public static void Delete(OrderModification entity, ContractManagerTransactionalScope scope)
        {
            entity.IsActive = false;
        }
        /// <summary>
        /// Compares numbers case-insensitively, so "Mod-1" and "MOD-1" match, and keeps only active
        /// rows of the given order. FirstOrDefault gives null when nothing matches and returns the
        /// first hit rather than throwing when several match.
        /// </summary>
        public static OrderModification Get(string modNumber,int orderId)
        {
            return Context.Instance.Container.OrderModifications.FirstOrDefault(o=>o.ModificationNo.ToLower().Equals(modNumber.ToLower()) && o.IsActive && o.Order_Id==orderId );
        }
    }
}
