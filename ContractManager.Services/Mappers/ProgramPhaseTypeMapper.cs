/*
 * Converts ProgramPhaseType entities into ProgramPhaseTypeModel objects that carry only Id and
 * Name. Map handles one entity and MapList handles a list, and the class is registered through the
 * generic entity-to-model mapper interface alias.
 */
using System.Collections.Generic;
using System.Linq;
using ContractManager.Contract.Common;
using ContractManager.Contract.Models;
using ContractManager.Entities;
using IProgramPhaseTypeMapper = ContractManager.Contract.Common.IEntityToModelMapper<ContractManager.Entities.ProgramPhaseType, ContractManager.Contract.Models.ProgramPhaseTypeModel>;

namespace ContractManager.Services.Mappers
{
    public class ProgramPhaseTypeMapper : IProgramPhaseTypeMapper
    {
        public ProgramPhaseTypeModel Map(ProgramPhaseType entity)
        {
            return new ProgramPhaseTypeModel
            {
                Id = entity.Id,
                Name = entity.Name
            };
        }

        public IList<ProgramPhaseTypeModel> MapList(IList<ProgramPhaseType> entities)
        {
            // Builds each model inline instead of calling Map, so a field added to one projection
            // must be added to the other; a null list throws when Select runs.
            return entities.Select(entity => new ProgramPhaseTypeModel
            {
                Id = entity.Id,
                Name = entity.Name
            }).ToList();
        }
    }
}
