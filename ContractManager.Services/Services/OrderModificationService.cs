/*
 * Reads, creates, updates and deletes order modifications through the shared data context, and the
 * two injected mappers convert between entities and models. Reads only consider rows with IsActive
 * set. Each write first evaluates the model against a named rule set. It then works inside a
 * ContractManagerTransactionalScope, saves, writes an audit entry through DbLogger, and drops the
 * Order, Program and OrderModification cache entries. Update changes one named section of the
 * record per call, and one of three private helpers edits the tracked entity in place for that
 * section.
 */
using ContractManager.Contract.Common;
using ContractManager.Contract.Models;
using ContractManager.Contract.QueryFilters;
using ContractManager.Contract.Services;
using ContractManager.Entities;
using ContractManager.Entities.Common;
using ContractManager.Services.Common;
using ContractManager.Utilities.Common;
using ContractManager.Utilities.Exceptions;
using ContractManager.Utilities.Helpers;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ContractManager.Services.Services
{
    public class OrderModificationService : IOrderModificationService
    {
        private readonly IEntityToModelMapper<Entities.OrderModification, OrderModificationModel> _mapper;
        private readonly IModelToEntityMapper<Entities.OrderModification, OrderModificationModel> _entityMapper;
        private readonly IValidator<OrderModificationModel> _validator;

        public OrderModificationService(IEntityToModelMapper<Entities.OrderModification, OrderModificationModel> mapper, IModelToEntityMapper<Entities.OrderModification, OrderModificationModel> entityMapper, IValidator<OrderModificationModel> validator)
        {
            _mapper = mapper;
            _entityMapper = entityMapper;
            _validator = validator;
        }

        public OrderModificationModel Get(int id)
        {
            // SingleOrDefault yields null when no active row has this id, and the null turns into
            // a RuleViolation below.
            var entity = Context.Instance.Container.OrderModifications
                .SingleOrDefault(e => e.Id == id && e.IsActive);

            if (entity == null)
            {
                throw new RuleViolation("Modification not found");
            }

            return _mapper.Map(entity);
        }

        public Page<OrderModificationModel> Get(OrderModificationQueryFilter filter)
        {
            var list = Context.Instance.Container.OrderModifications.Where(o => o.IsActive);

            // A ProgramId of zero means no program filter.
            if (filter.ProgramId != 0)
            {
                list = list.Where(e => e.Order.Program_Id == filter.ProgramId);
            }

            if (!string.IsNullOrEmpty(filter.OrderIds))
            {
                // OrderIds is a comma-separated list, and each piece is compared as text with the
                // order id's ToString. So "5,12" keeps orders 5 and 12, and a piece must match the
                // digits exactly.
                var ids = filter.OrderIds.Split(',');
                list = list.Where(e => ids.Contains(e.Order.Id.ToString()));
            }

            var number = 0;
            // Sorting runs on the loaded list, after ToList. A numeric OrderNo sorts by its value,
            // and any other value sorts first as Int32.MinValue, so "10", "2", "A1" come out as
            // "A1", "2", "10". ModificationNo breaks ties the same way. Paging is applied to this
            // sorted list, so every matching active row is loaded before a page is cut.
            var data = list.ToList().OrderBy(e => int.TryParse(e.Order.OrderNo, out number) ? number : Int32.MinValue).ThenBy(e => int.TryParse(e.ModificationNo, out number) ? number : Int32.MinValue).AsQueryable().ApplyPaging(filter);

            // The page carries the mapped rows and the totals from ApplyPaging, and it echoes the
            // filter's page size, page number and server-paging flag.
            return new MappedPage<OrderModificationModel>(_mapper.MapList(data.Data), filter.PageSize, filter.PageNo, totalPage: data.TotalPage, totalRecords: data.TotalRecords, serverPaging: filter.ServerPaging);
        }

        public OrderModificationModel Create(OrderModificationModel model)
        {
            // The model is evaluated against the "create" rule set, and the result goes to
            // ExceptionHelper.Validate before any entity is built or saved.
            ExceptionHelper.Validate(_validator.Evaluate(model, "create"));

            using (var scope = new ContractManagerTransactionalScope(false))
            {
                // The mapper fills a fresh entity first. The creation time in UTC, the active flag
                // and the creator are assigned afterwards, so values in the model cannot override
                // them.
                var entity = _entityMapper.Map(new Entities.OrderModification(), model);
                entity.DateCreated = DateTime.UtcNow;
                entity.IsActive = true;
                entity.CreatedBy = Entities.User.Get(Context.Instance.CurrentUser.Id);

                scope.Container.OrderModifications.Add(entity);
                scope.Save();

                // The log call comes after Save and passes null as the previous state, because a
                // new record has no prior values.
                DbLogger.Log(entity, null, null);

                // These same three cache keys are cleared after every write in this service.
                CacheManager.Remove("Order");
                CacheManager.Remove("Program");
                CacheManager.Remove("OrderModification");

                return _mapper.Map(entity);
            }
        }

        public OrderModificationModel Update(int id, OrderModificationModel model, string section)
        {
            // The route id overrides any id in the body before validation, so the "update" rules
            // and the lookup below both see the same id.
            model.Id = id;
            ExceptionHelper.Validate(_validator.Evaluate(model, "update"));

            using (var scope = new ContractManagerTransactionalScope(false))
            {
                var entity = Context.Instance.Container.OrderModifications
                .SingleOrDefault(e => e.Id == id && e.IsActive);

                // A missing record and an inactive one both end in the same RuleViolation.
                if (entity == null || !entity.IsActive)
                {
                    throw new RuleViolation("Order Modification does not exist");
                }

                if (string.IsNullOrWhiteSpace(section))
                {
                    throw new RuleViolation("Not sure which section to update");
                }

                // A copy of the values before the section update, for the audit log.
                var oldEntity = scope.Container.Entry(entity).CurrentValues.ToObject();
                // Section names match case-insensitively through ToUpper, so "details" and
                // "Details" both reach UpdateDetails. A name other than these three falls through
                // the switch with no field changed, and the record is still stamped, saved and
                // logged.
                switch (section.ToUpper())
                {
                    case "DETAILS":
                        entity = UpdateDetails(entity, model, scope);
                        break;

                    case "FINANCIALS":
                        entity = UpdateFinancials(entity, model, scope);
                        break;

                    case "CHANGES_MADE":
                        entity = UpdateChangesMade(entity, model, scope);
                        break;
                }

                // Every update call restamps DateCreated and CreatedBy with the current UTC time
                // and the current user.
                entity.DateCreated = DateTime.UtcNow;
                entity.CreatedBy = Entities.User.Get(Context.Instance.CurrentUser.Id);
                scope.Save();
                DbLogger.Log(entity, oldEntity, null);

                CacheManager.Remove("Order");
                CacheManager.Remove("Program");
                CacheManager.Remove("OrderModification");

                return _mapper.Map(entity);
            }
        }

        /// <summary>
        /// Syncs the modification's ChangeMade links with the ids in the model, and a null list
        /// leaves the links as they are. Ids not yet linked are added, skipping id 0. For an entity
        /// with a non-zero id, any link whose id is absent from the model is removed. For example,
        /// links {1, 2} with model ids {2, 3} end as {2, 3}.
        /// </summary>
        private Entities.OrderModification UpdateChangesMade(Entities.OrderModification entity, OrderModificationModel model, ContractManagerTransactionalScope scope)
        {
            if (model.ChangeMades != null)
            {
          
                model.ChangeMades.Where(m => m.Id != 0 && entity.ChangeMades.All(e => e.Id != m.Id)).ToList()
                    .ForEach(item =>
                    {
                        entity.ChangeMades.Add(Entities.ChangeMade.Get(item.Id));
                    });

                if (entity.Id != 0)
                {
                    // ToList copies the matches first, so the collection is not changed while it
                    // is being enumerated.
                    entity.ChangeMades.Where(m => model.ChangeMades.All(e => e.Id != m.Id))
                        .ToList()
                        .ForEach(item =>
                        {
                            entity.ChangeMades.Remove(Entities.ChangeMade.Get(item.Id));
                        });
                }
            }

            return entity;
        }

        /// <summary>
        /// Copies the four amounts and their adjustment types from the model as given. No rounding
        /// or checking happens here.
        /// </summary>
        private Entities.OrderModification UpdateFinancials(Entities.OrderModification entity, OrderModificationModel model, ContractManagerTransactionalScope scope)
        {
            entity.CostAmount = model.CostAmount;
            entity.FeeAmount = model.FeeAmount;
            entity.ObligatedAmount = model.ObligatedAmount;
            entity.FixedPriceAmount = model.FixedPriceAmount;
            entity.CostAmountAdjustmentType = model.CostAmountAdjustmentType;
            entity.FeeAmountAdjustmentType = model.FeeAmountAdjustmentType;
            entity.FixedPriceAmountAdjustmentType = model.FixedPriceAmountAdjustmentType;
            entity.ObligatedAmountAdjustmentType = model.ObligatedAmountAdjustmentType;

            return entity;
        }

        /// <summary>
        /// Copies the detail fields. OrderType, OrderScope and ChangeType are each loaded by id,
        /// and a null reference or an id of 0 in the model clears that link to null.
        /// </summary>
        private Entities.OrderModification UpdateDetails(Entities.OrderModification entity, OrderModificationModel model, ContractManagerTransactionalScope scope)
        {
            entity.ModificationNo = model.ModificationNo;
            entity.PopFrom = model.PopFrom;
            entity.PopTo = model.PopTo;
            entity.EffactiveDate = model.EffactiveDate;
            entity.PerposalDate = model.PerposalDate;
            entity.OrderType = model.OrderType != null && model.OrderType.Id != 0
                ? Entities.OrderType.Get(model.OrderType.Id)
                : null;
            entity.OrderScope = model.OrderScope != null && model.OrderScope.Id != 0
                ? Entities.OrderScope.Get(model.OrderScope.Id)
                : null;
            entity.ChangeType = model.ChangeType != null && model.ChangeType.Id != 0
                ? Entities.ChangeType.Get(model.ChangeType.Id)
                : null;
            entity.Description = model.Description;
            return entity;
        }

        public GenericIdModel<int> Delete(int id)
        {
            // Unlike Create and Update, this scope is opened with the parameterless constructor.
            using(var scope = new ContractManagerTransactionalScope())
            {
                var entity = scope.Container.OrderModifications.SingleOrDefault(e => e.Id == id && e.IsActive);

                if (entity == null)
                {
                    throw new RuleViolation("Order modification not found");
                }

                // Removal is handed to Entities.OrderModification.Delete together with the open
                // scope, and Save follows it.
                Entities.OrderModification.Delete(entity, scope);
                scope.Save();

                CacheManager.Remove("Order");
                CacheManager.Remove("Program");
                CacheManager.Remove("OrderModification");
            }

            // Only the id is returned, and the deleted record is not mapped.
            return new GenericIdModel<int>(){Id = id};
        }
    }
}
