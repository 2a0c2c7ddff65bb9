/*
 * Converts ContactType entities into ContactTypeModel objects that carry only Id and Name, either
 * one entity at a time or a whole list at once.
 */
using System.Collections.Generic;
using System.Linq;
using ContractManager.Contract.Common;
using ContractManager.Contract.Models;
using ContractManager.Entities;

namespace ContractManager.Services.Mappers
{
    public class ContactTypeMapper: IEntityToModelMapper<ContactType, ContactTypeModel>
    {
        public ContactTypeModel Map(ContactType entity)
        {
            return new ContactTypeModel
            {
                Id = entity.Id,
                Name = entity.Name
            };
        }

        /// <summary>
        /// Builds each model inline rather than calling Map, so a field added to Map must be added
        /// here too; an empty input gives an empty new list.
        /// </summary>
        public IList<ContactTypeModel> MapList(IList<ContactType> entities)
        {
            return entities.Select(entity => new ContactTypeModel
            {
                Id = entity.Id,
                Name = entity.Name
            }).ToList();
        }
    }
}
