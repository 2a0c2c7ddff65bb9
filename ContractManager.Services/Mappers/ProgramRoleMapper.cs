/*
 * Converts ProgramRole entities into ProgramRoleModel objects holding only Id and Name, either
 * singly through Map or as a list through MapList. It implements the generic entity-to-model
 * mapper interface through a using alias.
 */
using System.Collections.Generic;
using System.Linq;
using ContractManager.Contract.Common;
using ContractManager.Contract.Models;
using ContractManager.Entities;
using IProgramRoleMapper = ContractManager.Contract.Common.IEntityToModelMapper<ContractManager.Entities.ProgramRole, ContractManager.Contract.Models.ProgramRoleModel>;

namespace ContractManager.Services.Mappers
{
    public class ProgramRoleMapper : IProgramRoleMapper
    {
        public ProgramRoleModel Map(ProgramRole entity)
        {
            return new ProgramRoleModel
            {
                Id = entity.Id,
                Name = entity.Name
            };
        }

        public IList<ProgramRoleModel> MapList(IList<ProgramRole> entities)
        {
            // Repeats Map's projection inline, so a field added to Map must be added here as well.
            return entities.Select(entity => new ProgramRoleModel
            {
                Id = entity.Id,
                Name = entity.Name
            }).ToList();
        }
    }
}
