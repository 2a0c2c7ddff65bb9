/*
 * Converts User entities to models and writes model values back onto a user entity. Nested
 * contacts are handled by the two injected contact mappers. The read side builds the user type
 * inline from UserType_Id and the attached UserType. The write side delegates the contact to the
 * contact entity mapper and resolves the user type and current user through static Get lookups. It
 * also stamps modification and, for new users, creation audit fields in UTC.
 */
using System.Collections.Generic;
using System.Linq;
using ContractManager.Contract.Common;
using ContractManager.Contract.Models;
using ContractManager.Entities;
using ContractManager.Entities.Common;
using IUserMapper = ContractManager.Contract.Common.IEntityToModelMapper<ContractManager.Entities.User, ContractManager.Contract.Models.UserModel>;
using IUserEntityMapper = ContractManager.Contract.Common.IModelToEntityMapper<ContractManager.Entities.User, ContractManager.Contract.Models.UserModel>;
using IContactMapper = ContractManager.Contract.Common.IEntityToModelMapper<ContractManager.Entities.Contact, ContractManager.Contract.Models.ContactModel>;
using IContactEntityMapper = ContractManager.Contract.Common.IModelToEntityMapper<ContractManager.Entities.Contact, ContractManager.Contract.Models.ContactModel>;
using System;
using System.Data;
using System.Data.Entity;

namespace ContractManager.Services.Mappers
{
    public class UserMapper : IUserMapper, IUserEntityMapper
    {
        private readonly IContactMapper _contactMapper;
        private readonly IContactEntityMapper _contactEntityMapper;

        /// <summary>
        /// The entity-to-model contact mapper serves Map and MapList, and the model-to-entity one
        /// serves the write-back Map.
        /// </summary>
        public UserMapper(IContactMapper contactMapper, IContactEntityMapper contactEntityMapper)
        {
            _contactMapper = contactMapper;
            _contactEntityMapper = contactEntityMapper;
        }
        /// <summary>
        /// entity.UserType must be non-null because its Name and HasWritePermission are read
        /// directly, while the type id comes from the UserType_Id foreign key.
        /// </summary>
        public UserModel Map(User entity)
        {
            return new UserModel
            {
                Id = entity.Id,
                Contact = _contactMapper.Map(entity.Contact),
                UserName = entity.UserName,
                LastLogin = entity.LastLogin,
                UserType = new UserTypeModel{
                    Id = entity.UserType_Id,
                    Name = entity.UserType.Name,
                    HasWritePermission = entity.UserType.HasWritePermission
                }
            };
        }
        public IList<UserModel> MapList(IList<User> entities){
            // Same projection as Map written inline, so the two must be kept in step.
            return entities.Select(entity => new UserModel
            {
                Id = entity.Id,
                Contact = _contactMapper.Map(entity.Contact),
                UserName = entity.UserName,
                LastLogin = entity.LastLogin,
                UserType = new UserTypeModel{
                    Id = entity.UserType_Id,
                    Name = entity.UserType.Name,
                    HasWritePermission = entity.UserType.HasWritePermission
                }
            }).ToList();
        }
        public User Map(User entity, UserModel model)
        {
            // Overwrites the contact type on the caller's model with "P" before mapping, so the
            // model object itself is changed and any type the caller sent is discarded.
            model.Contact.Type = "P";
            entity.Contact = _contactEntityMapper.Map(entity.Contact, model.Contact);
            // UserName changes only when one is supplied. The user type is always replaced, so
            // model.UserType must be non-null.
            if (model.UserName != null) entity.UserName = model.UserName;
            entity.DateModified = DateTime.UtcNow;
            entity.UserType = UserType.Get(model.UserType.Id);
            // The modifier comes from Context.Instance.CurrentUser, so a current user must be set
            // before this mapping runs.
            entity.ModifiedBy = User.Get(Context.Instance.CurrentUser.Id);
            // An Id of 0 marks a user not yet saved, which also gets a creation date and creator.
            // Existing users keep their original creation values.
            if (entity.Id == 0)
            {
                entity.DateCreated = DateTime.UtcNow;
                entity.CreatedBy = User.Get(Context.Instance.CurrentUser.Id);
            }
            return entity;
        }
    }
}
