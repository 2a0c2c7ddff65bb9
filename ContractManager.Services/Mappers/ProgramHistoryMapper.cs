/*
 * Converts program history entries into models carrying the description, modification date, and
 * modifying user's id and names. It also applies a model back onto an entity. Both read paths
 * dereference ModifiedBy and its Contact, which must be loaded. The write path takes the timestamp
 * and modifying user from the model when they are given, and otherwise uses the current time and
 * the current context user.
 */
using ContractManager.Contract.Common;
using ContractManager.Contract.Models;
using ContractManager.Contract.Models.Program;
using ContractManager.Entities;
using System.Collections.Generic;
using System.Linq;

namespace ContractManager.Services.Mappers
{
    public class ProgramHistoryMapper : IEntityToModelMapper<ProgramHistory, ProgramHistoryModel>, IModelToEntityMapper<ProgramHistory, ProgramHistoryModel>
    {
        public ProgramHistoryModel Map(ProgramHistory entity)
        {
            return new ProgramHistoryModel
            {
                Id = entity.Id,
                Discription = entity.Discription,
                Date = entity.DateModified,
                LastModifiedBy = new UserSummaryModel
                {
                    Id = entity.ModifiedBy_Id,
                    Contact = new ContactModel
                    {
                        FirstName = entity.ModifiedBy.Contact.FirstName,
                        LastName = entity.ModifiedBy.Contact.Name
                    },
                }
            };
        }

        public IList<ProgramHistoryModel> MapList(IList<ProgramHistory> entities)
        {
            return entities.Select(entity => new ProgramHistoryModel
            {
                Id = entity.Id,
                Discription = entity.Discription,
                Date = entity.DateModified,
                LastModifiedBy = new UserSummaryModel
                {
                    Id = entity.ModifiedBy_Id,
                    Contact = new ContactModel
                    {
                        FirstName = entity.ModifiedBy.Contact.FirstName,
                        LastName = entity.ModifiedBy.Contact.Name
                    },
                }
            }).ToList();
        }

        public ProgramHistory Map(ProgramHistory entity, ProgramHistoryModel model)
        {
            // A missing date becomes the current UTC time. A supplied date goes through
            // ToUniversalTime, which leaves a Utc value unchanged and treats an Unspecified one as
            // local time.
            entity.DateModified = model.Date == null ? System.DateTime.UtcNow : model.Date.Value.ToUniversalTime();
            if (model.LastModifiedBy != null && model.LastModifiedBy.Id != 0)
            {
                entity.ModifiedBy = User.Get(model.LastModifiedBy.Id);
            }
            else
            {
                entity.ModifiedBy = User.Get(Entities.Common.Context.Instance.CurrentUser.Id);
            }
            // Creation fields are set only for an unsaved entity (Id 0), always from the current
            // user and time.
            if (entity.Id == 0)
            {
                entity.CreatedBy = User.Get(Entities.Common.Context.Instance.CurrentUser.Id);
                entity.DateCreated = System.DateTime.UtcNow;
            }
            // A null description keeps the stored text, so a partial model does not erase it.
            if (model.Discription != null)
            {
                entity.Discription = model.Discription;
            }
            return entity;
        }
    }
}
