/*
 * Converts program folder entities into folder models, for one item or a list, copying Id and
 * Name. A null Parent_Id becomes ParentId 0, so a folder without a parent is reported with 0.
 */
using ContractManager.Contract.Common;
using ContractManager.Contract.Models;
using ContractManager.Entities;
using System.Collections.Generic;
using System.Linq;

namespace ContractManager.Services.Mappers
{
    public class ProgramFolderMapper : IEntityToModelMapper<ProgramFolder, ProgramFolderModel>
    {
        public ProgramFolderModel Map(ProgramFolder entity)
        {
            return new ProgramFolderModel
            {
                Id = entity.Id,
                Name = entity.Name,
                ParentId = entity.Parent_Id ?? 0
            };
        }

        public IList<ProgramFolderModel> MapList(IList<ProgramFolder> entities)
        {
            return entities.Select(entity => new ProgramFolderModel
            {
                Id = entity.Id,
                Name = entity.Name,
                ParentId = entity.Parent_Id ?? 0
            }).ToList();
        }
    }
}
