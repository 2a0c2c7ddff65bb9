/*
 * Converts UserType entities into UserTypeModel objects with Id, Name and HasWritePermission, one
 * at a time or as a list. It implements the generic entity-to-model mapper interface through a
 * using alias.
 */
using System.Collections.Generic;
using System.Linq;
using ContractManager.Contract.Common;
using ContractManager.Contract.Models;
using ContractManager.Entities;
using IUserTypeMapper = ContractManager.Contract.Common.IEntityToModelMapper<ContractManager.Entities.UserType, ContractManager.Contract.Models.UserTypeModel>;

namespace ContractManager.Services.Mappers
{
    public class UserTypeMapper : IUserTypeMapper
    {
        public UserTypeModel Map(UserType entity)
        {
            return new UserTypeModel
            {
                Id = entity.Id,
                Name = entity.Name,
                HasWritePermission = entity.HasWritePermission
            };
        }

        public IList<UserTypeModel> MapList(IList<UserType> entities)
        {
            // Builds each model inline rather than calling Map, so the permission flag and any new
            // field must be kept identical in both projections.
            return entities.Select(entity => new UserTypeModel
            {
                Id = entity.Id,
                Name = entity.Name,
                HasWritePermission = entity.HasWritePermission
            }).ToList();
        }
    }
}
