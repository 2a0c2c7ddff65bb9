/*
 * Lists the active programme roles, ordered by name and mapped to models through the injected
 * mapper.
 */
using System.Collections.Generic;
using System.Linq;
using ContractManager.Contract.Common;
using ContractManager.Contract.Models;
using ContractManager.Contract.Services;
using ContractManager.Entities;

namespace ContractManager.Services.Services
{
    public class ProgramRoleService : IProgramRoleService
    {
        private readonly IEntityToModelMapper<ProgramRole, ProgramRoleModel> _mapper;

        public ProgramRoleService(IEntityToModelMapper<ProgramRole, ProgramRoleModel> mapper)
        {
            _mapper = mapper;
        }

        public IList<ProgramRoleModel> Get()
        {
            // Inactive roles are left out here, unlike phase types, which are all returned.
            var query = Entities.Common.Context.Instance.Container.ProgramRoles.Where(e=>e.IsActive).OrderBy(e => e.Name);
            return _mapper.MapList(query.ToList());
        }
    }
}
