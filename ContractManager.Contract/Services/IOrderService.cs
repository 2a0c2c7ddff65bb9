/*
 * Covers orders through filtered paging, lookup by id, create, and an update that takes a section
 * string with the id and model. Deletion returns only the affected id in a generic model.
 */
using ContractManager.Contract.Common;
using ContractManager.Contract.Models;
using ContractManager.Contract.QueryFilters;

namespace ContractManager.Contract.Services
{
    public interface IOrderService
    {
        Page<OrderModel> Get(OrderQueryFilter filter);

        OrderModel Get(int id);

        OrderModel Create(OrderModel model);

        OrderModel Update(int id, OrderModel model, string section);

        GenericIdModel<int> Delete(int id);
    }
}
