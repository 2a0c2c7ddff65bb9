/*
 * Lists, creates, updates and soft-deletes contacts. Get filters, orders and pages rows from the
 * shared Context.Instance container and maps them through _mapper. Each write opens a
 * ContractManagerTransactionalScope, copies model values onto the entity with _entityMapper,
 * saves, and maps the entity back. Create and Update first validate against a named rule set and
 * write an audit entry through DbLogger.
 */
using ContractManager.Contract.Common;
using ContractManager.Contract.Models;
using ContractManager.Contract.Services;
using ContractManager.Contract.QueryFilters;
using ContractManager.Entities;
using ContractManager.Entities.Common;
using ContractManager.Services.Common;
using ContractManager.Utilities.Common;
using ContractManager.Utilities.Exceptions;
using ContractManager.Utilities.Helpers;
using System;
using System.Linq;
using System.Web;


namespace ContractManager.Services.Services
{

    public class ContactService : IContactService
    {
        private readonly IEntityToModelMapper<Contact, ContactModel> _mapper;
        private readonly IModelToEntityMapper<Contact, ContactModel>
            _entityMapper;

        private readonly IValidator<ContactModel> _validator;

        public ContactService(IEntityToModelMapper<Contact, ContactModel> mapper, IModelToEntityMapper<Contact, ContactModel> entityMapper, IValidator<ContactModel> validator)
        {
            _mapper = mapper;
            _entityMapper = entityMapper;
            _validator = validator;
        }

        public Page<ContactModel> Get(ContactQueryFilter filter)
        {
            // Only enabled contacts with no linked users are listed, so contacts attached to users
            // never show up here.
            var entities = Context.Instance.Container.Contacts.Where(e => !e.Users.Any() && e.IsEnabled);
            if (filter.Name != null)
            {
                // Name matches case-insensitively as a substring of FirstName or Name; for example
                // "ann" matches a FirstName of "Joanna".
                entities = entities.Where(e => e.FirstName.ToLower().Contains(filter.Name.ToLower()) ||
                                              e.Name.ToLower().Contains(filter.Name.ToLower()));
            }
            // IsList gives newest-first order by Id, otherwise contacts are alphabetical by
            // FirstName; the Type filter added afterwards keeps that order.
            entities = filter.IsList ? entities.OrderByDescending(e => e.Id) : entities.OrderBy(e => e.FirstName);
            if (!string.IsNullOrEmpty(filter.Type))
            {
                entities = entities.Where(e => e.TypeId.ToLower().Equals(filter.Type.ToLower()));
            }

            var page = PageHelper<Contact>.ApplyPaging(entities, filter);

            return new MappedPage<ContactModel>(_mapper.MapList(page.Data), filter.PageSize, filter.PageNo,
                page.TotalPage, page.TotalRecords, filter.ServerPaging);
        }

        public ContactModel Create(ContactModel model)
        {
            // Validation uses the "create" rule set and runs before the transaction is opened.
            ExceptionHelper.Validate(_validator.Evaluate(model, "create"));
            using (var scope = new ContractManagerTransactionalScope())
            {
                // The new contact starts enabled with an empty Address. DateCreated is stamped in
                // UTC after mapping, so the model cannot set it.
                var entity = new Contact() { Address = new Address(), IsEnabled = true };
                entity = _entityMapper.Map(entity, model);
                entity.DateCreated = DateTime.UtcNow;
                entity.IsEnabled = true;

                scope.Container.Contacts.Add(entity);
                scope.Save();
                DbLogger.Log(entity);
                return _mapper.Map(entity);
            }
        }

        public ContactModel Update(int id, ContactModel model)
        {
            // The route id overwrites any Id in the body, so validation and mapping both see the
            // contact being updated.
            model.Id = id;
            ExceptionHelper.Validate(_validator.Evaluate(model, "update"));

            using (var scope = new ContractManagerTransactionalScope())
            {
                // Disabled contacts count as not found, so a soft-deleted contact cannot be
                // edited.
                var entity = scope.Container.Contacts.SingleOrDefault(u => u.Id == id && u.IsEnabled);
                if (entity == null)
                {
                    throw new RuleViolation("Contact not found");
                }
                if (entity.Address == null)
                {
                    entity.Address = new Address();
                }
                // A copy of the values before mapping, for the audit log.
                var oldValue = scope.Container.Entry(entity).CurrentValues.ToObject();
                entity = _entityMapper.Map(entity, model);
                scope.Save();
                // The audit log receives both the mapped entity and the pre-mapping snapshot, so
                // it can record old and new values.
                DbLogger.Log(entity, oldValue);
                return _mapper.Map(entity);
            }
        }

        public GenericIdModel<int> Delete(int id)
        {
            using (var scope = new ContractManagerTransactionalScope())
            {
                var entity = scope.Container.Contacts.SingleOrDefault(p => p.Id == id && p.IsEnabled);
                if (entity == null)
                {
                    throw new RuleViolation("Contact not found");
                }

                // The "contact" cache entry is cleared and the row is kept with IsEnabled false,
                // so Get and Update no longer find it.
                CacheManager.Remove("contact");
                entity.IsEnabled = false;
                scope.Save();
            }
            return new GenericIdModel<int> { Id = id };
        }

    }
}
