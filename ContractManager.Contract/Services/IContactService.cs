/*
 * Contact operations: a paged lookup by filter, create, update by id, and delete by id. Delete
 * returns a GenericIdModel rather than the contact itself.
 */
using ContractManager.Contract.Common;
using ContractManager.Contract.Models;
using ContractManager.Contract.QueryFilters;

namespace ContractManager.Contract.Services
{
    public interface IContactService
    {
        Page<ContactModel> Get(ContactQueryFilter filter);
        ContactModel Create(ContactModel model);
        ContactModel Update(int id, ContactModel model);
        GenericIdModel<int> Delete(int id);
    }
}
