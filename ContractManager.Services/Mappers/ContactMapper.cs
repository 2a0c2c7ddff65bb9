/*
 * Converts contact entities into ContactModel objects for reading, and copies a ContactModel back
 * onto a contact entity for saving. Reading builds address and country models only where the
 * entity has them, and maps a linked company through the same Map method, because the company is
 * itself a Contact. Writing is a partial update with audit stamps taken from
 * Context.Instance.CurrentUser.
 */
using ContractManager.Contract.Common;
using ContractManager.Contract.Models;
using ContractManager.Entities;
using ContractManager.Entities.Common;
using ContractManager.Utilities.Helpers;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ContractManager.Services.Mappers
{
    public class ContactMapper: IEntityToModelMapper<Contact, ContactModel>, IModelToEntityMapper<Contact, ContactModel>
    {
        /// <summary>
        /// First and last names go through ToPascalCase when present; a null Address or Country
        /// gives a null model property, not an empty object.
        /// </summary>
        public ContactModel Map(Contact entity)
        {
            return new ContactModel()
            {
                Id = entity.Id,
                FirstName = entity.FirstName?.ToPascalCase(),
                LastName = entity.Name?.ToPascalCase(),
                Phone = entity.Phone,
                Email = entity.Email,
                Type = entity.TypeId,
                Company = entity.Company != null ? Map(entity.Company) : null,
                Address = entity.Address != null ? new AddressModel()
                {
                    City = entity.Address.City,
                    PostalCode = entity.Address.PostalCode,
                    State = entity.Address.State,
                    Street = entity.Address.Street,
                    Country = entity.Address.Country != null ? new CountryModel()
                    {
                        Id = entity.Address.Country.Id,
                        Name = entity.Address.Country.Name
                    } : null

                } : null
            };
        }

        /// <summary>
        /// Builds each model the same way as Map(Contact), inline, into a new list in input order;
        /// empty input gives an empty list.
        /// </summary>
        public IList<ContactModel> MapList(IList<Contact> entities)
        {
            return entities.Select(entity => new ContactModel()
            {
                Id = entity.Id,
                FirstName = entity.FirstName?.ToPascalCase(),
                LastName = entity.Name?.ToPascalCase(),
                Phone = entity.Phone,
                Email = entity.Email,
                Type = entity.TypeId,
                Company = entity.Company != null ? Map(entity.Company) : null,
                Address = entity.Address != null ? new AddressModel()
                {
                    City = entity.Address.City,
                    PostalCode = entity.Address.PostalCode,
                    State = entity.Address.State,
                    Street = entity.Address.Street,
                    Country = entity.Address.Country != null ? new CountryModel()
                    {
                        Id = entity.Address.Country.Id,
                        Name = entity.Address.Country.Name
                    } : null
                } : null
            }).ToList();
        }

        public Contact Map(Contact entity, ContactModel model)
        {
            // A null model field means "leave unchanged", so a model carrying only an email
            // updates just the email.
            if (model.FirstName != null)
            {
                entity.FirstName = model.FirstName;
            }

            if (model.LastName != null)
            {
                entity.Name = model.LastName;
            }

            if (model.Phone != null)
            {
                entity.Phone = model.Phone;
            }

            if (model.Email != null)
            {
                entity.Email = model.Email;
            }

            // With a model address, all four address fields are copied, so a null among them
            // clears the stored value; a contact without an address gets a new one first.
            if (model.Address != null)
            {
                if (entity.Address == null)
                {
                    entity.Address = new Address();
                }
                entity.Address.City = model.Address.City;
                entity.Address.State = model.Address.State;
                entity.Address.Street = model.Address.Street;
                entity.Address.PostalCode = model.Address.PostalCode;
                // Country is looked up by Id through Country.Get; a null model country keeps the
                // current one.
                if(model.Address.Country != null)
                {
                    entity.Address.Country = Country.Get(model.Address.Country.Id);
                }
            }

            // Set on every call, so a current user must exist in Context.Instance before mapping.
            entity.DateModified = DateTime.UtcNow;
            entity.ModifiedByUser = User.Get(Context.Instance.CurrentUser.Id);

            // Id 0 marks an unsaved contact, so creation stamps are written only once.
            if (entity.Id == 0)
            {
                entity.DateCreated = DateTime.UtcNow;
                entity.CreatedByUser = User.Get(Context.Instance.CurrentUser.Id);
            }

            entity.TypeId = model.Type;
            // A missing company or Id 0 keeps the existing link, so this cannot unlink a company.
            if (model.Company != null && model.Company.Id != 0)
            {
                entity.Company = Contact.Get(model.Company.Id);
            }

            return entity;

        }
    }

}
