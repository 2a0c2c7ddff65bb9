/*
 * Lists, creates and updates program history entries, each time limited to histories whose program
 * is active. Get builds a paged query over the shared container. Create and Update each open a
 * ContractManagerTransactionalScope with autoSave off, so their changes are written only when they
 * call Save. The entity-to-model mapper shapes results, and the model-to-entity mapper copies
 * incoming fields onto entities. Each successful write drops the "ProgramHistory" cache entry
 * after saving.
 */
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Web;
using ContractManager.Contract.Common;
using ContractManager.Contract.Models.Program;
using ContractManager.Contract.QueryFilters;
using ContractManager.Contract.Services.Program;
using ContractManager.Entities;
using ContractManager.Entities.Common;
using ContractManager.Services.Common;
using ContractManager.Utilities.Common;
using ContractManager.Utilities.Exceptions;
using ContractManager.Utilities.Helpers;

namespace ContractManager.Services.Services
{
    public class ProgramHistoryService : IProgramHistoryService
    {
        private readonly IEntityToModelMapper<ProgramHistory, ProgramHistoryModel> _toModelMapper;
        private readonly IModelToEntityMapper<ProgramHistory, ProgramHistoryModel> _toEntityMapper;

        public ProgramHistoryService(IEntityToModelMapper<ProgramHistory, ProgramHistoryModel> toModelMapper, IModelToEntityMapper<ProgramHistory, ProgramHistoryModel> toEntityMapper)
        {
            _toModelMapper = toModelMapper;
            _toEntityMapper = toEntityMapper;
        }

        public Page<ProgramHistoryModel> Get(ProgramHistoryQueryFilter filter)
        {
           

            //First prepare the query on the client side.



            var entities = Context.Instance.Container.ProgramHistories.Where(e => e.Program.IsActive);

            // A ProgramId of 0 means no program filter, so histories of every active program are
            // returned.
            if (filter.ProgramId != 0)
            {
                entities = entities.Where(e => e.Program_Id == filter.ProgramId);
            }



            // for paging
            var page = PageHelper<ProgramHistory>.ApplyPaging(entities.OrderBy(e => e.Id), filter);

            // Only the rows of the requested page are loaded with ToList and passed to the mapper;
            // the page is cut from the query sorted by Id ascending.
            return new MappedPage<ProgramHistoryModel>(_toModelMapper.MapList(page.Data.ToList()), filter.PageSize,filter.PageNo, page.TotalPage, page.TotalRecords, filter.ServerPaging);
        }

        public ProgramHistoryModel Create( ProgramHistoryModel model)
        {
            using (var transaction = new ContractManagerTransactionalScope(autoSave: false))
            {
                if (model.Program == null || model.Program.Id == 0)
                {
                    throw new RuleViolation("Program not found");
                }

                var program = Entities.Program.Get(model.Program.Id);

                // An inactive program gets the same message as a missing one, so callers cannot
                // tell the two apart.
                if (program == null || !program.IsActive)
                {
                    throw new RuleViolation("Program not found");
                }
                            var entity = new ProgramHistory();
                
              
                entity = _toEntityMapper.Map(entity, model);
                // Set after mapping, so the loaded program replaces whatever program the mapper
                // may have written.
                entity.Program = program;
                transaction.Container.ProgramHistories.Add(entity);
                transaction.Save();

                // Runs only once Save has returned; if Save throws, the cache entry stays.
                CacheManager.Remove("ProgramHistory");
                return _toModelMapper.Map(entity);
           }
        }

        public ProgramHistoryModel Update(int id, ProgramHistoryModel model)
        {
            using (var transaction = new ContractManagerTransactionalScope(autoSave: false))
            {
                 // Because of the active-program condition, a history whose program is inactive is
                 // reported as "Entity not found".
                 var existing = transaction.Container.ProgramHistories.SingleOrDefault(c => c.Id == id && c.Program.IsActive);

                if (existing == null)
                {
                    throw new RuleViolation("Entity not found");
                }

                // The model is copied onto the entity loaded through this transaction, which Save
                // then persists.
                existing = _toEntityMapper.Map(existing, model);

                transaction.Save();

                CacheManager.Remove("ProgramHistory");
                return _toModelMapper.Map(existing);
            }
        }
    }
}
