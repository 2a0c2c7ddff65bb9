/*
 * Converts contract modifications to ContractModModel objects and applies a model back onto a
 * modification entity. Reading copies scalar fields, wraps ChangeType when present and turns each
 * ChangeMade into an Id/Name model. Writing updates supplied fields, resolves ChangeType and
 * ChangeMade items by Id, and syncs the ChangeMade collection to the model's list.
 */
using ContractManager.Contract.Common;
using ContractManager.Contract.Models;
using ContractManager.Contract.Models.Program;
using ContractManager.Entities;
using ContractManager.Utilities.Helpers;
using System.Collections.Generic;
using System.Linq;

namespace ContractManager.Services.Mappers
{
    public class ContractModMapper: IEntityToModelMapper<ContractMod, ContractModModel>, IModelToEntityMapper<ContractMod, ContractModModel>
    {
        /// <summary>
        /// Unlike MapList, this leaves Program unset.
        /// </summary>
        public ContractModModel Map(ContractMod entity)
        {
            return new ContractModModel
            {
                Id = entity.Id,
                ContractModNumber = entity.ContractModNumber,
                ChangeType = entity.ChangeType != null ? new ChangeTypeModel { Id = entity.ChangeType.Id, Name = entity.ChangeType.Name } : null,
                Comments = entity.Comments,
                EffectiveDate = entity.EffectiveDate,
                ChangeMades = entity.ChangeMades.Select(c => new ChangeMadeModel{
                        Id = c.Id,
                        Name = c.Name
                    }).ToList()
            };
        }

        public IList<ContractModModel> MapList(IList<ContractMod> entities)
        {
            // Program is a model holding only the Program_Id value.
            return entities.Select(entity => new ContractModModel()
            {
                Id = entity.Id,
                ContractModNumber = entity.ContractModNumber,
                ChangeType = entity.ChangeType != null ? new ChangeTypeModel { Id = entity.ChangeType.Id, Name = entity.ChangeType.Name } : null,
                Comments = entity.Comments,
                EffectiveDate = entity.EffectiveDate,
                Program = new ProgramModel { Id = entity.Program_Id },
                ChangeMades = entity.ChangeMades.Select(c => new ChangeMadeModel
                {
                    Id = c.Id,
                    Name = c.Name
                }).ToList()
            }).ToList();
        }

        public ContractMod Map(ContractMod entity, ContractModModel model)
        {
            if (model.Comments != null)
            {
                entity.Comments = model.Comments;
            }

            // A model without a date keeps the stored one.
            if (model.EffectiveDate.HasValue)
            {
                entity.EffectiveDate = model.EffectiveDate;
            }

            if (model.ContractModNumber != null)
            {
                entity.ContractModNumber = model.ContractModNumber;
            }

            // Id 0 counts as no selection and keeps the current change type.
            if(model.ChangeType != null && model.ChangeType.Id != 0)
            {
                entity.ChangeType = ChangeType.Get(model.ChangeType.Id);
            }

            // Adds each nonzero Id not yet linked; for example stored {1,2} and model {2,3} end as
            // {2,3}. A null list changes nothing.
            if (model.ChangeMades != null){
                model.ChangeMades
                    .Where(c => c.Id != 0 && entity.ChangeMades.All(cm=>cm.Id!= c.Id))
                    .ToList().ForEach(e => entity.ChangeMades.Add(ChangeMade.Get(e.Id)));

                // Removal runs only for a saved entity; an empty model list then removes every
                // item, and ToList collects matches before the collection is changed.
                if (entity.Id!=0){
                    entity.ChangeMades.Where(c=>model.ChangeMades.All(cm=>cm.Id != c.Id))
                        .ToList().ForEach(e=> entity.ChangeMades.Remove(ChangeMade.Get(e.Id)));
                }
            }

            return entity;
        }
    }

}
