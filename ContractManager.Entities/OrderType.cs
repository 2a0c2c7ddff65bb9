/*
 * Lookup entity for order types, linked to orders and order modifications, with a static Get by
 * id.
 */
using ContractManager.Entities.Common;
using System.Collections.Generic;
using System.Linq;

namespace ContractManager.Entities
{
    using System.Collections.Generic;

    public class OrderType
    {
        public OrderType()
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


        public static OrderType Get(int id)
        {
            // Unlike OrderScope.Get, this does not check IsActive, so a deactivated type is still
            // returned. It gives null only when the id is absent.
            return Context.Instance.Container.OrderTypes.SingleOrDefault(c => c.Id == id );
        }

    }
}
