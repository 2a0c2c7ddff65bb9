/*
 * Returns role models as a plain list, taking no filter or paging arguments.
 */
using ContractManager.Contract.Models;
using System.Collections.Generic;

namespace ContractManager.Contract.Services
{
    public interface IRoleService
    {
        IList<RoleModel> Get();
    }
}
