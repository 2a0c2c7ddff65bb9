/*
 * Covers create, read, update and delete for order modifications, plus a paged listing driven by a
 * query filter. An update takes a section string alongside the id and the model. Deletion returns
 * only the id, wrapped in a generic model.
 */
using ContractManager.Contract.Common;
using ContractManager.Contract.Models;
using ContractManager.Contract.QueryFilters;

namespace ContractManager.Contract.Services
{
    public interface IOrderModificationService
    {
        OrderModificationModel Get(int id);

        Page<OrderModificationModel> Get(OrderModificationQueryFilter filter);

        OrderModificationModel Create(OrderModificationModel model);

        OrderModificationModel Update(int id, OrderModificationModel model, string section);

        GenericIdModel<int> Delete(int id);
    }
}
