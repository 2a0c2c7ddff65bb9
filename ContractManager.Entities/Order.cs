/*
 * Entity for an order under a program, holding dates, funding amounts, several contact roles and
 * its modifications. Lookups by id and by order number within a program go through the shared
 * context. Delete clears IsActive and passes each modification to OrderModification.Delete with
 * the same scope. Because deletion only clears the flag, a deleted order stays in the set but is
 * no longer found by the order-number lookup.
 */
using System.Collections.Generic;
using System.Linq;
using ContractManager.Entities.Common;

namespace ContractManager.Entities
{
    public partial class Order
    {
        public Order()
        {
            // The collections start empty so a new order can be filled with contacts or handed to
            // Delete without null checks.
            OrderModifications = new HashSet<OrderModification>();
            AccountingManagers = new HashSet<Contact>();
            ContractingOfficers = new HashSet<Contact>();
        }

        public int Id { get; set; }
        public string OrderNo { get; set; }
        public System.DateTime? EffactiveDate { get; set; }
        public System.DateTime? PopFrom { get; set; }
        public System.DateTime? PopTo { get; set; }
        public string Description { get; set; }
        public int? OrderType_Id { get; set; }
        public int? Scope_Id { get; set; }
        /// <summary>
        /// Program_Id is required, while every other _Id field on an order is nullable.
        /// </summary>
        public int Program_Id { get; set; }
        public System.DateTime? DateCreated { get; set; }
        public System.DateTime? DateModified { get; set; }
        public int? CreatedBy_Id { get; set; }
        public int? ModifiedBy_Id { get; set; }
        public System.DateTime? PerposalDate { get; set; }
        public int? Customer_Id { get; set; }
        public int? PaymentOffice_Id { get; set; }
        /// <summary>
        /// Percent and amount are stored independently, and nothing here derives one from the
        /// other.
        /// </summary>
        public decimal? LimitofFundsPercent { get; set; }
        public decimal? LimitofFundsAmount { get; set; }
        public System.DateTime? LimitofFundsNotification { get; set; }
        public bool IsActive { get; set; }        
        public string RespCenter { get; set; }
        public decimal? FeeComulative { get; set; }
        public decimal? FixedPriceComulative { get; set; }
        public decimal? CostComulative { get; set; }
        public decimal? ObligatedAmount { get; set; }
        /// <summary>
        /// TotalComulative is stored as given, not computed from the fee, fixed-price and cost
        /// values above.
        /// </summary>
        public decimal? TotalComulative { get; set; }
        public int? ContractAdminBackup_Id { get; set; }
        public int? ContractAdmin_Id { get; set; }
        /// <summary>
        /// A nullable bool, so an unset value stays distinct from false.
        /// </summary>
        public bool? SecurityRequirements { get; set; }
        public string SecurityRequirementNotes { get; set; }

        public virtual ICollection<OrderModification> OrderModifications { get; set; }
        public virtual User CreatedBy { get; set; }
        public virtual User ModifiedBy { get; set; }
        public virtual OrderType OrderType { get; set; }
        public virtual Program Program { get; set; }
        public virtual OrderScope OrderScope { get; set; }

        /// <summary>
        /// Customer and PaymentOffice are both Contact references, as are ContractAdmin and
        /// ContractAdminBackUp below.
        /// </summary>
        public virtual Contact Customer { get; set; }
        public virtual Contact PaymentOffice { get; set; }

        public virtual Contact ContractAdminBackUp { get; set; }
        public virtual Contact ContractAdmin { get; set; }

        public virtual ICollection<Contact> AccountingManagers { get; set; }
        public virtual ICollection<Contact> ContractingOfficers { get; set; }

        public static Order Get(int id)
        {
            // Returns null for an unknown id. Inactive orders are still returned, unlike with the
            // order-number lookup.
            return Context.Instance.Container.Orders.SingleOrDefault(c => c.Id == id);
        }

        /// <summary>
        /// Order number is matched without regard to case, among active orders of one program only;
        /// null order number throws, two matches throw.
        /// </summary>
        public static Order Get(string orderNo, int programId)
        {
            return Context.Instance.Container.Orders.SingleOrDefault(c => c.OrderNo.ToLower().Equals(orderNo.ToLower()) && c.IsActive && c.Program_Id == programId);
        }

        /// <summary>
        /// Soft delete: the row is kept and IsActive becomes false, so the order-number lookup no
        /// longer finds it. This method itself does not save and uses the scope only to forward it
        /// to each modification's delete, so the change persists only through Save or an autoSave
        /// scope.
        /// </summary>
        public static void Delete(Order entity, ContractManagerTransactionalScope scope)
        {            
            entity.IsActive = false;
            foreach (var modification in entity.OrderModifications)
            {
                OrderModification.Delete(modification, scope);
            }            
        }
    }
}
