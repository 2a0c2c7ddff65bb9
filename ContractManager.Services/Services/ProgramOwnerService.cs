/*
 * Links a user to a programme in a given programme role, and removes such links again. Create
 * rejects a duplicate of an active link with the same programme, role and user, then adds a new
 * active link. Delete removes the row outright. Both clear the "Program" cache entry after saving.
 */
using System.Linq;
using ContractManager.Contract.Common;
using ContractManager.Contract.Models;
using ContractManager.Contract.Services;
using ContractManager.Entities;
using ContractManager.Services.Common;
using ContractManager.Utilities.Exceptions;

namespace ContractManager.Services.Services
{
    public class ProgramOwnerService : IProgramOwnerService
    {
        public GenericIdModel<int> Create(ProgramOwnerSummaryModel model)
        {
            // The duplicate check reads the shared context before the scope is opened. Only active
            // links count, so an inactive link with the same three ids does not block a new one.
            if (Entities.Common.Context.Instance.Container.ProgramOwners.Any(pc => pc.IsActive && pc.Program_Id == model.Program.Id && pc.ProgramRole_Id==model.ProgramRole.Id && pc.User_Id==model.User.Id))
            {
                throw new RuleViolation("Owner already exist");
            }
            
            using (var scope = new ContractManagerTransactionalScope())
            {
				
                var programOwner = new ProgramOwner
                {
                    IsActive = true,
                    Program_Id = model.Program.Id,
                    User_Id = model.User.Id,
                    ProgramRole_Id = model.ProgramRole.Id,
                };
                scope.Container.ProgramOwners.Add(programOwner);
                scope.Save();
                CacheManager.Remove("Program");

                return new GenericIdModel<int>() { Id = programOwner.Id };
            }
        }

        public GenericIdModel<int> Delete(int id)
        {
            using (var scope = new ContractManagerTransactionalScope())
            {
                // A link with this id is found whether it is active or not.
                var programOwner = scope.Container.ProgramOwners.SingleOrDefault(pc => pc.Id == id);

                if (programOwner == null)
                {
                    throw new RuleViolation("Entity not exist");
                }

                // The row is removed rather than having IsActive cleared, so the link leaves the
                // store entirely.
                scope.Container.ProgramOwners.Remove(programOwner);
                scope.Save();
                CacheManager.Remove("Program");

                return new GenericIdModel<int> { Id = id };
            }
        }
    }
}
