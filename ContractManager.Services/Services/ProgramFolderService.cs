/*
 * Manages programme folders, which form a tree under a programme through a parent link and are
 * soft-deleted through IsActive. Create and Update first pass the model to the injected validator
 * and throw through ExceptionHelper.Validate. They then change the entity inside a
 * ContractManagerTransactionalScope, save, and clear the "ProgramFolder" cache entry. Reads,
 * updates and deletes treat a folder whose programme, as found by ProgramFolder.GetProgram, is
 * inactive as missing. Results go out through the injected mapper, either singly or as a paged
 * list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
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

namespace ContractManager.Services.Services
{
    public class ProgramFolderService : IProgramFolderService
    {
        private readonly IValidator<ProgramFolderModel> _validator;
        private readonly IEntityToModelMapper<ProgramFolder, ProgramFolderModel> _mapper;

        public ProgramFolderService(IValidator<ProgramFolderModel> validator, IEntityToModelMapper<ProgramFolder, ProgramFolderModel> mapper)
        {
            _validator = validator;
            _mapper = mapper;
        }

        public ProgramFolderModel Create(ProgramFolderModel model)
        {
            // Validation with the "create" key runs before any scope is opened.
            ExceptionHelper.Validate(_validator.Evaluate(model, "create"));

            using (var scope = new ContractManagerTransactionalScope())
            {
                var user = Context.Instance.CurrentUser;

                // The current user is stamped as both creator and modifier, and both timestamps
                // are set in UTC.
                var folder = new ProgramFolder {
                        Name = model.Name,
                        CreatedById = user.Id,
                        ModifiedById = user.Id,
                        DateCreated = DateTime.UtcNow,
                        DateModified = DateTime.UtcNow,
                        IsActive = true
                    };

                // A missing programme or a programme id of 0 counts as none, leaving Program_Id
                // unset.
                if(model.Program != null && model.Program.Id != 0)
                    folder.Program_Id = model.Program.Id;

                // A parent id of 0 means a top-level folder. Otherwise the folder is attached to
                // the parent and given the programme that ProgramFolder.GetProgram finds for that
                // parent, assigned after the Program_Id above.
                if (model.ParentId != 0)
                {
                    var parent = ProgramFolder.Get(model.ParentId);
                    var program = ProgramFolder.GetProgram(parent);
                    folder.Parent = parent;
                    folder.Program = program;
                }
                
                scope.Container.ProgramFolders.Add(folder);
                scope.Save();
                CacheManager.Remove("ProgramFolder");

                return _mapper.Map(folder);
            }
        }

        public ProgramFolderModel Update(int id, ProgramFolderModel model)
        {
            // Copying the argument into the model means the validator sees the id being updated,
            // not whatever id the model carried.
            model.Id = id;

            ExceptionHelper.Validate(_validator.Evaluate(model, "update"));

            using (var scope = new ContractManagerTransactionalScope())
            {
                var folder = ProgramFolder.Get(id);

                // The null test comes first, so GetProgram is only called on a folder that was
                // found.
                if (folder == null || !ProgramFolder.GetProgram(folder).IsActive)
                    throw new RuleViolation("Folder not exist");

                // Only the name and the modification stamp change; the parent and the programme
                // stay as they were.
                folder.Name = model.Name;
                folder.ModifiedById = Context.Instance.CurrentUser.Id;
                folder.DateModified = DateTime.UtcNow;

                scope.Save();
                CacheManager.Remove("ProgramFolder");

                return _mapper.Map(folder);
            }
        }

        public Page<ProgramFolderModel> Get(ProgramFolderQueryFilter filter)
        {
            var query = Context.Instance.Container.ProgramFolders.Where(e => e.IsActive);

            // Filtering by programme returns only folders of an active programme, and only
            // top-level ones, those with no parent, when no parent folder is asked for.
            if (filter.ProgramId != 0)
                query = query.Where(e => e.Program_Id == filter.ProgramId && e.Program.IsActive && (filter.ParentFolderId != 0 || e.Parent_Id == null));

            // If both filters are set, the results must satisfy both: the subfolders of the parent
            // within the programme.
            if (filter.ParentFolderId != 0)
                query = query.Where(e => e.Parent_Id == filter.ParentFolderId);

            // Sorting by name before paging keeps page boundaries stable between requests.
            var page = PageHelper<ProgramFolder>.ApplyPaging(query.OrderBy(e => e.Name), filter);

            return new MappedPage<ProgramFolderModel>(_mapper.MapList(page.Data), filter.PageSize, filter.PageNo,
                page.TotalPage, page.TotalRecords, filter.ServerPaging);
        }

        public ProgramFolderModel Get(int id)
        {
            var folder = ProgramFolder.Get(id);

            // A folder under an inactive programme fails with the same error as a missing one.
            if (folder == null || !ProgramFolder.GetProgram(folder).IsActive)
                throw new RuleViolation("Folder not found");

            return _mapper.Map(folder);
        }

        public GenericIdModel<int> Delete(int id)
        {
            using (var scope = new ContractManagerTransactionalScope())
            {
                // Unlike Get, the folder is loaded from the scope's container and must itself be
                // active.
                var folder = scope.Container.ProgramFolders.SingleOrDefault(c => c.Id == id && c.IsActive);

                if (folder == null || !ProgramFolder.GetProgram(folder).IsActive)
                    throw new RuleViolation("Folder not found");

                // Deactivate receives the scope, so its changes are committed by the single Save
                // that follows.
                ProgramFolder.Deactivate(folder, scope);

                scope.Save();
                CacheManager.Remove("ProgramFolder");

                return new GenericIdModel<int> { Id = id };
            }
        }
    }
}
