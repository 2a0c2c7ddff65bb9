/*
 * Reads and updates one active program's show-cause notice flag, its date and its actions text.
 * Update writes inside a transactional scope, clears the "Program" cache entry after saving, and
 * returns the new state by calling Get.
 */
using System.Linq;
using ContractManager.Contract.Models.Program;
using ContractManager.Contract.Services.Program;
using ContractManager.Entities;
using ContractManager.Services.Common;
using ContractManager.Utilities.Exceptions;

namespace ContractManager.Services.Services
{
    public class ShowCauseCoreNoticeService : IShowCauseCoreNoticeService
    {
        /// <summary>
        /// Throws RuleViolation when the program is missing or inactive.
        /// </summary>
        public ShowCauseCoreNoticeModel Get(int programId)
        {
            var program = Entities.Program.Get(programId);
            if (program == null || program.IsActive == false)
            {
                throw new RuleViolation("Program not found");
            }
            return new ShowCauseCoreNoticeModel()
            {
                ProgramId = programId,
                Actions = program.Actions,
                ShowCauseCoreNotice = program.ShowCauseCureNotice,
                ShowCauseCoreNoticeDate = program.ShowCauseCureNoticeDate

            };
        }

        public ShowCauseCoreNoticeModel Update(int programId, ShowCauseCoreNoticeModel model)
        {
            using (var transaction = new ContractManagerTransactionalScope(false))
            {
                var program = transaction.Container.Programs.SingleOrDefault(e => e.Id == programId && e.IsActive);
                if (program == null)
                {
                    throw new RuleViolation("Program not found");
                }
                // Only the fields the caller supplies are written. A null in the model leaves the
                // stored value unchanged, so this method cannot clear a field.
                if (model.ShowCauseCoreNoticeDate.HasValue)
                {
                    program.ShowCauseCureNoticeDate = model.ShowCauseCoreNoticeDate;
                }
                if (model.ShowCauseCoreNotice.HasValue)
                {
                    program.ShowCauseCureNotice = model.ShowCauseCoreNotice;
                }
                if (model.Actions != null)
                {
                    program.Actions = model.Actions;
                }
                transaction.Save();
                // The "Program" cache entry is removed only after Save returns; if Save throws,
                // the cache is left as it was.
                CacheManager.Remove("Program");
                return Get(programId);
            }
        }
    }
}
