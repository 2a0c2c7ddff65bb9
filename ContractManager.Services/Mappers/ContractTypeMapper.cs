/*
 * Converts contract type entities into ContractTypeModel objects, copying Id, Name and
 * TreePosition; only the entity-to-model direction exists, with no write-back.
 */
using ContractManager.Contract.Common;
using ContractManager.Contract.Models;
using ContractManager.Entities;
using System.Collections.Generic;
using System.Linq;

namespace ContractManager.Services.Mappers
{
    public class ContractTypeMapper : IEntityToModelMapper<ContractType, ContractTypeModel>
    {
        public ContractTypeModel Map(ContractType entity)
        {
            return new ContractTypeModel
            {
                Id= entity.Id,
                Name = entity.Name,
                TreePosition = entity.TreePosition
            };
        }

        /// <summary>
        /// Same fields as Map, for each entity in input order, into a new list.
        /// </summary>
        public IList<ContractTypeModel> MapList(IList<ContractType> entities)
        {
            return entities.Select(entity => new ContractTypeModel()
            {
                Id = entity.Id,
                Name = entity.Name,
                TreePosition = entity.TreePosition
            }).ToList();
        }

    }

}
