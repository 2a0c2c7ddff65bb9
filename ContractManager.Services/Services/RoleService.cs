/*
 * Lists active roles from the shared container, ordered by name and reduced to RoleModel objects
 * that carry only Id and Name.
 */
using System.Collections.Generic;
using ContractManager.Contract.Common;
using ContractManager.Contract.Models;
using ContractManager.Contract.Services;
using ContractManager.Entities.Common;
using ContractManager.Entities;
using ContractManager.Utilities.Exceptions;
using System.Linq;
namespace ContractManager.Services.Services
{
    public class RoleService : IRoleService
    {
        public IList<RoleModel> Get()
        {
            // ToList runs the query here, so the caller holds a finished list, which is empty when
            // no role is active.
            return Context.Instance.Container.Roles
                .Where(e => e.IsActive)
                .OrderBy(e => e.Name)
                .Select(e => new RoleModel
                {
                    Id = e.Id,
                    Name = e.Name
                })
                .ToList();
        }
    }
}
