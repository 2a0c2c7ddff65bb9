/*
 * Manages contract mods, each of which belongs to a program. The list, Update and Delete only
 * reach mods whose program is active. Each write opens a ContractManagerTransactionalScope, maps
 * the model with _toEntityMapper, saves, clears the "ContractMod" cache entry and returns the
 * entity mapped back through _mapper. A mod number must be unique within its program, compared
 * case-insensitively.
 */
using ContractManager.Contract.Common;
using ContractManager.Contract.Models.Program;
using ContractManager.Contract.Services.Program;
using ContractManager.Contract.QueryFilters;
using ContractManager.Entities;
using ContractManager.Entities.Common;
using ContractManager.Services.Common;
using ContractManager.Utilities.Common;
using ContractManager.Utilities.Exceptions;
using System;
using System.Linq;

namespace ContractManager.Services.Services
{
    public class ContractModService : IContractModService
    {
        private readonly IEntityToModelMapper<ContractMod, ContractModModel>
            _mapper;

        private readonly IModelToEntityMapper<ContractMod, ContractModModel>
            _toEntityMapper;

        public ContractModService(IEntityToModelMapper<ContractMod, ContractModModel> mapper, IModelToEntityMapper<ContractMod, ContractModModel> toEntityMapper)
        {
            _mapper = mapper;
            _toEntityMapper = toEntityMapper;
        }

        public Page<ContractModModel> Get(ContractModQueryFilter filter)
        {
            var entities = Context.Instance.Container.ContractMods.Where(e => e.Program.IsActive);
            // A ProgramId of 0 means no program filter is applied.
            if (filter.ProgramId != 0)
            {
                entities = entities.Where(e => e.Program_Id == filter.ProgramId);
            }

            // Rows are loaded into memory so that the sort can call int.TryParse. Numeric mod
            // numbers sort by value, and any other number gets int.MinValue so it comes first,
            // with ties broken by string order. For example, "10", "2" and "A" sort as "A", "2",
            // "10". Paging then runs over the sorted in-memory list.
            int modNumber = 0;
            var page = PageHelper<ContractMod>.ApplyPaging(entities.ToList().OrderBy(e => int.TryParse(e.ContractModNumber, out modNumber) ? modNumber : int.MinValue
        ).ThenBy(e => e.ContractModNumber).AsQueryable(), filter);
            return new MappedPage<ContractModModel>(_mapper.MapList(page.Data), filter.PageSize, filter.PageNo,
                 page.TotalPage, page.TotalRecords, filter.ServerPaging);
        }

        public ContractModModel Get(int id)
        {
            // Unlike the list, this lookup does not check whether the mod's program is active.
            var entity = Context.Instance.Container.ContractMods.SingleOrDefault(u => u.Id == id);
            if (entity == null)
            {
                throw new RuleViolation("entity not found");
            }

            return _mapper.Map(entity);
        }

        public ContractModModel Update(int id, ContractModModel model)
        {
            using (var scope = new ContractManagerTransactionalScope())
            {
                var entity = scope.Container.ContractMods.SingleOrDefault(c => c.Id == id && c.Program.IsActive);
                if (entity == null)
                {
                    throw new RuleViolation("ContractMod not found");
                }
                // The duplicate check is case-insensitive within the mod's own program; finding the
                // mod being updated itself is allowed. This requires ContractModNumber to be non-null.
                var duplicate = Context.Instance.Container.ContractMods.FirstOrDefault(c => c.Program_Id == entity.Program_Id && c.ContractModNumber.ToLower().Equals(model.ContractModNumber.ToLower()));
                if (duplicate != null && duplicate.Id != id)
                {
                    throw new RuleViolation("ContractMod number is already in use");
                }
                entity = _toEntityMapper.Map(entity, model);
                scope.Save();
                // The cache is cleared only after Save, so a failed save leaves the cached entry
                // in place.
                CacheManager.Remove("ContractMod");
                return _mapper.Map(entity);
            }
        }

        public ContractModModel Create(ContractModModel model)
        {
            using (var scope = new ContractManagerTransactionalScope())
            {
                // A program reference with a non-zero Id is required. An unknown or inactive
                // program is rejected before the duplicate check runs.
                if (model.Program == null || model.Program.Id == 0)
                {
                    throw new RuleViolation("Program is required");
                }
                var program = Entities.Program.Get(model.Program.Id);
                if (program == null || !program.IsActive)
                {
                    throw new RuleViolation("Program not found");
                }
                // An existing mod with the same number in the target program, in any letter case,
                // blocks creation. Unlike Update, there is no self-match to allow.
                var duplicate = Context.Instance.Container.ContractMods.FirstOrDefault(c => c.Program_Id == model.Program.Id && c.ContractModNumber.ToLower().Equals(model.ContractModNumber.ToLower()));
                if (duplicate != null)
                {
                    throw new RuleViolation("ContractMod name is already in use");
                }
                var entity = _toEntityMapper.Map(new ContractMod(), model);
                // The loaded program entity is assigned after mapping, so it replaces whatever
                // Program the mapper set.
                entity.Program = program;
                scope.Container.ContractMods.Add(entity);
                scope.Save();
                CacheManager.Remove("ContractMod");
                return _mapper.Map(entity);
            }
        }

        public GenericIdModel<int> Delete(int id)
        {
            using (var scope = new ContractManagerTransactionalScope())
            {
                var entity = scope.Container.ContractMods.SingleOrDefault(c => c.Id == id && c.Program.IsActive);
                if (entity == null)
                {
                    throw new RuleViolation("Entity not found");
                }
                // The row is removed outright rather than disabled.
                scope.Container.ContractMods.Remove(entity);
                scope.Save();
                CacheManager.Remove("ContractMod");
                return  new GenericIdModel<int>{ Id = id};
            }
        }
    }
}
