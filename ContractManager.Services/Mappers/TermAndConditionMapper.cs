/*
 * Maps TermAndCondition entities to models and also copies model values back onto an existing
 * entity. The read side copies Id, Date and Description and builds a nested term model only when a
 * term is attached. The write side applies only the fields the model actually sets, and it
 * resolves the term by id instead of trusting the model's term data.
 */
using System.Collections.Generic;
using System.Linq;
using ContractManager.Contract.Common;
using ContractManager.Contract.Models.Program;
using ContractManager.Entities;
using ITermAndConditionMapper = ContractManager.Contract.Common.IEntityToModelMapper<ContractManager.Entities.TermAndCondition, ContractManager.Contract.Models.Program.TermAndConditionModel>;
using ITermAndConditionEntityMapper = ContractManager.Contract.Common.IModelToEntityMapper<ContractManager.Entities.TermAndCondition, ContractManager.Contract.Models.Program.TermAndConditionModel>;
using ModelTermAndCondition = ContractManager.Contract.Models.Program.TermAndConditionModel;
using ModelTerm = ContractManager.Contract.Models.TermModel;

namespace ContractManager.Services.Mappers
{
    public class TermAndConditionMapper : ITermAndConditionMapper, ITermAndConditionEntityMapper
    {
        public TermAndConditionModel Map(TermAndCondition entity)
        {
            return new TermAndConditionModel
            {
                Id = entity.Id,
                Date = entity.Date,
                Description = entity.Description,
                Term = entity.Term == null ? null : new ModelTerm{
                    Id = entity.Term.Id,
                    Name = entity.Term.Name
                }
            };
        }
        /// <summary>
        /// Repeats the single-entity projection inline, including the null check on Term, so both
        /// must be changed together.
        /// </summary>
        public IList<TermAndConditionModel> MapList(IList<TermAndCondition> entities)
        {
            return entities.Select(entity => new TermAndConditionModel
            {
                Id = entity.Id,
                Date = entity.Date,
                Description = entity.Description,
                Term = entity.Term == null ? null : new ModelTerm{
                    Id = entity.Term.Id,
                    Name = entity.Term.Name
                }
            }).ToList();
        }
        /// <summary>
        /// Updates the given entity in place and returns that same instance. A null Date or
        /// Description, or a missing or zero term id, leaves the entity's current value untouched,
        /// so a partial model cannot clear fields. Id is never copied from the model.
        /// </summary>
        public TermAndCondition Map(TermAndCondition entity, TermAndConditionModel model)
        {
            if (model.Date != null) entity.Date = model.Date;
            if (model.Description != null) entity.Description = model.Description;
            if (model.Term != null && model.Term.Id != 0)
            {
                // Resolves the term through Term.Get by id, so the name sent in the model's term
                // is not used.
                entity.Term = Term.Get(model.Term.Id);
            }
            
            return entity;
        }
    }
}
