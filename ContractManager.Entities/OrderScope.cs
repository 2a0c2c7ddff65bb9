/*
 * Lookup entity for order scopes, linked to both orders and order modifications. Get fetches one
 * by id, but only while it is active.
 */
using ContractManager.Entities.Common;
using System.Collections.Generic;
using System.Linq;

namespace ContractManager.Entities
{
    using System.Collections.Generic;

    public class OrderScope
    {
        public OrderScope()
        {
            this.OrderModifications = new HashSet<OrderModification>();
            this.Orders = new HashSet<Order>();
        }

        public int Id { get; set; }
        public string Name { get; set; }
        public bool IsActive { get; set; }
        public string TreePosition { get; set; }
    
        public virtual ICollection<OrderModification> OrderModifications { get; set; }
        public virtual ICollection<Order> Orders { get; set; }


        public static OrderScope Get(int id)
        {
            // SingleOrDefault gives null both when the id is missing and when the row is inactive.
            return Context.Instance.Container.OrderScopes.SingleOrDefault(c => c.Id == id && c.IsActive);
        }
    }
}
