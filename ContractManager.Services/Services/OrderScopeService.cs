/*
 * Returns the active order scopes from the shared context container, sorted by name, as models
 * carrying only Id, Name and TreePosition.
 */
using ContractManager.Contract.Common;
using ContractManager.Contract.Models;
using ContractManager.Contract.Services;
using ContractManager.Entities.Common;
using System.Collections.Generic;
using System.Linq;

namespace ContractManager.Services.Services
{
    public class OrderScopeService : IOrderScopeService
    {
        public IList<OrderScopeModel> Get()
        {
            // Sorting before filtering still gives active rows in name order, and ToList runs the
            // query here.
            return Context.Instance.Container.OrderScopes.OrderBy(e => e.Name).Where(e => e.IsActive).Select(e => new OrderScopeModel() { Id = e.Id, Name = e.Name , TreePosition = e.TreePosition}).ToList();
        }
    }
}
