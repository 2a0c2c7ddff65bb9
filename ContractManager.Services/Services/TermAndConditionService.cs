/*
 * Lists, updates, bulk-creates and bulk-deletes term-and-condition rows, each tied to a program. A
 * row is treated as live when its program is active, and the row's own state is not filtered on.
 * Writes run inside a ContractManagerTransactionalScope and clear the TermAndCondition cache
 * entry. The two injected mappers convert between entities and TermAndConditionModel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ContractManager.Contract.Common;
using ContractManager.Contract.Models.Program;
using ContractManager.Contract.QueryFilters;
using ContractManager.Contract.Services.Program;
using ContractManager.Entities;
using ContractManager.Entities.Common;
using ContractManager.Services.Common;
using ContractManager.Utilities.Common;
using ContractManager.Utilities.Exceptions;

namespace ContractManager.Services.Services
{
    public class TermAndConditionService:ITermAndConditionService
    {
        readonly IEntityToModelMapper<Entities.TermAndCondition, TermAndConditionModel> _toModelMapper;
        readonly IModelToEntityMapper<Entities.TermAndCondition, TermAndConditionModel> _toEntityMapper;

        public TermAndConditionService(IEntityToModelMapper<Entities.TermAndCondition, TermAndConditionModel> toModelMapper, IModelToEntityMapper<Entities.TermAndCondition, TermAndConditionModel> toEntityMapper)
        {
            _toModelMapper = toModelMapper;
            _toEntityMapper = toEntityMapper;
        }

        public Page<TermAndConditionModel> Get(TermAndConditionQueryFilter filter)
        {
            var list = Context.Instance.Container.TermAndConditions.Where(e => e.Program.IsActive);

            // A ProgramId of zero means all programs.
            if (filter.ProgramId != 0)
            {
                list = list.Where(e => e.Program_Id == filter.ProgramId);
            }

            var termNumber = 0;
            // Sorting happens after ToList. Term names that parse as integers sort by value. All
            // other names get Int32.MinValue, so they come first, and ThenBy orders them among
            // themselves by name. So "10", "2", "B", "A" sort as "A", "B", "2", "10".
            var data = list.ToList().OrderBy(e => int.TryParse(e.Term.Name, out termNumber) ? termNumber : Int32.MinValue).ThenBy(x => x.Term.Name).AsQueryable().ApplyPaging(filter);

            return new MappedPage<TermAndConditionModel>(_toModelMapper.MapList(data.Data), filter.PageSize, filter.PageNo, totalPage: data.TotalPage, totalRecords: data.TotalRecords, serverPaging: filter.ServerPaging);
        }

        public TermAndConditionModel Update(int id, TermAndConditionModel model)
        {
            using (var scope = new ContractManagerTransactionalScope())
            {
                var entity = scope.Container.TermAndConditions.SingleOrDefault(c => c.Id == id && c.Program.IsActive);

                if (entity == null)
                {
                    throw new RuleViolation("Term And Condition not found");
                }

                // The mapper writes the model's values onto the tracked entity, so the Save below
                // persists them.
                entity = _toEntityMapper.Map(entity, model);

                scope.Save();

                CacheManager.Remove("TermAndCondition");

                return _toModelMapper.Map(entity);
            }
        }

        public List<TermAndConditionModel> BulkCreate(IList<TermAndConditionModel> items)
        {
            // All items are checked before any row is written, so one bad item rejects the whole
            // batch up front.
            if (items.Any(item => item.Program == null))
            {
                throw new RuleViolation("Program is required");
            }

            // Each item's program must exist and be active.
            if (items.Any(item => Entities.Program.Get(item.Program.Id) == null || !Entities.Program.Get(item.Program.Id).IsActive))
            {
                throw new RuleViolation("Program not found");
            }

            var models = new List<TermAndConditionModel>();

            using (var scope = new ContractManagerTransactionalScope())
            {
                foreach (var termAndCondition in items)
                {
                    var entity = _toEntityMapper.Map(new Entities.TermAndCondition(), termAndCondition);
                    scope.Container.TermAndConditions.Add(entity);
                    // The program is attached after the mapper runs, so the link comes from this
                    // lookup and not from the model's Program object.
                    entity.Program = Entities.Program.Get(termAndCondition.Program.Id);

                    // Save runs once per item inside the shared scope, so each returned model is
                    // mapped from the entity as saved.
                    scope.Save();

                    models.Add(_toModelMapper.Map(entity));
                }
            }

            // The cache is cleared only after the scope has been disposed.
            CacheManager.Remove("TermAndCondition");

            return models;
        }

        public List<int> BulkDelete(List<int> ids)
        {
            using (var scope = new ContractManagerTransactionalScope())
            {
                foreach (var id in ids)
                {
                    // Each id must match a row whose program is active. The first id that does not
                    // match throws before the Save below is reached.
                    var entity = scope.Container.TermAndConditions.SingleOrDefault(c => c.Id == id && c.Program.IsActive);

                    if (entity == null)
                    {
                        throw new RuleViolation("Term And Condition not found");
                    }

                    scope.Container.TermAndConditions.Remove(entity);
                }

                // One Save commits all the removals together.
                scope.Save();

                CacheManager.Remove("TermAndCondition");

                // The input list is returned unchanged as the removed ids.
                return ids;
            }
        }
    }
}
