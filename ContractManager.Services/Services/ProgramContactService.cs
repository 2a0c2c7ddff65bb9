/*
 * Adds and removes links that tie a program, a contact and a contact type together, each change
 * made inside a ContractManagerTransactionalScope that is saved before the "Program" cache entry
 * is dropped. Both methods return the link's Id in a GenericIdModel and throw RuleViolation when
 * the rule fails.
 */
using System.Linq;
using ContractManager.Contract.Common;
using ContractManager.Contract.Models;
using ContractManager.Contract.Services;
using ContractManager.Entities;
using ContractManager.Entities.Common;
using ContractManager.Services.Common;
using ContractManager.Utilities.Exceptions;

namespace ContractManager.Services.Services
{
    public class ProgramContactService : IProgramContactService
    {
        public GenericIdModel<int> Create(ProgramContactSummaryModel model)
        {
            // A link is a duplicate only when all three ids match, so one contact may join a
            // program under several contact types; this check reads Context.Instance, not the
            // scope's container.
            var isContactExists = Context.Instance.Container.ProgramContacts.Any(pc => pc.Program_Id == model.Program.Id && pc.Contact_Id == model.Contact.Id && pc.ContactType_Id == model.ContactType.Id);
            if (isContactExists) throw new RuleViolation("Contact already exist");

            using (var scope = new ContractManagerTransactionalScope(false))
            {
                var entity = new ProgramContact
                {
                    Program_Id = model.Program.Id,
                    Contact_Id = model.Contact.Id,
                    ContactType_Id = model.ContactType.Id
                };
                scope.Container.ProgramContacts.Add(entity);
                scope.Save();
                // Runs only after Save returns, so if Save throws the cached "Program" entry is
                // left in place.
                CacheManager.Remove("Program");
                // entity.Id is read after Save has run.
                return new GenericIdModel<int> { Id = entity.Id };
            }
        }

        public GenericIdModel<int> Delete(int id)
        {
            using (var scope = new ContractManagerTransactionalScope(false))
            {
                // A link whose program is inactive counts as missing and throws RuleViolation like
                // an unknown id.
                var entity = scope.Container.ProgramContacts.SingleOrDefault(pc => pc.Id == id && pc.Program.IsActive);
                if (entity == null) throw new RuleViolation("Contact not exist");
                scope.Container.ProgramContacts.Remove(entity);
                scope.Save();
                CacheManager.Remove("Program");
                return new GenericIdModel<int> { Id = id };
            }
        }
    }
}
