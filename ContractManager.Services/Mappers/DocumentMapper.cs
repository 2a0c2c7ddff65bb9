/*
 * Converts stored document entities into DocumentModel objects carrying Id, name, size in KB, URL,
 * creation date and document type; only the entity-to-model direction is provided.
 */
using ContractManager.Contract.Common;
using ContractManager.Contract.Models;
using ContractManager.Entities;
using System.Collections.Generic;
using System.Linq;

namespace ContractManager.Services.Mappers
{
    public class DocumentMapper : IEntityToModelMapper<Document, DocumentModel>
    {
        public DocumentModel Map(Document entity)
        {
            return new DocumentModel
            {
                Id = entity.Id,
                Name = entity.Name  ,
                SizeInKb = entity.SizeInKb,
                Url = entity.Url,
                DateCreated = entity.DateCreated,
                DocType = entity.DocType
            };
        }

        /// <summary>
        /// Produces the same fields as Map for each entity, keeping input order; an empty input
        /// yields an empty list.
        /// </summary>
        public IList<DocumentModel> MapList(IList<Document> entities)
        {
            return entities.Select(entity => new DocumentModel()
            {
                Id = entity.Id,
                Name = entity.Name,
                SizeInKb = entity.SizeInKb,
                Url = entity.Url,
                DocType = entity.DocType,
                DateCreated = entity.DateCreated
            }).ToList();
        }

    }

}
