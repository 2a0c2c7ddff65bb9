/*
 * Converts order entities into API models and applies incoming models back onto existing entities.
 * The read path Map(Order) builds a full model: it uses the injected contact mapper for single
 * contacts and contact lists, copies the active modifications, and fills the type and scope
 * lookups. MapList builds a lighter summary for each order. The write path Map(Order, OrderModel)
 * changes the given entity in place. It overwrites dates only when they are supplied, always
 * copies the scalar fields, reloads lookup and contact references by id, and synchronizes the two
 * contact collections by id. Money fields go through PropertyHelper.TruncateDecimal with 2 places
 * only on the read paths.
 */
using ContractManager.Contract.Common;
using ContractManager.Contract.Models;
using ContractManager.Entities;
using ContractManager.Utilities.Helpers;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ContractManager.Services.Mappers
{
    /// <summary>
    /// One class implements both directions, reading from entity to model and writing from model to
    /// entity.
    /// </summary>
    public class OrderMapper : IEntityToModelMapper<Order, OrderModel>, IModelToEntityMapper<Order, OrderModel>
    {
        /// <summary>
        /// Used only by the full read Map, for the four single contacts and both contact lists.
        /// </summary>
        private readonly IEntityToModelMapper<Entities.Contact, ContactModel> _contactMapper;

        public OrderMapper(IEntityToModelMapper<Entities.Contact, ContactModel> contactMapper)
        {
            _contactMapper = contactMapper;
        }

        /// <summary>
        /// entity.Program, OrderModifications, ContractingOfficers and AccountingManagers are
        /// dereferenced without null checks, so they must be loaded or a NullReferenceException
        /// follows. Contacts, OrderType and OrderScope are null-checked and map to null.
        /// </summary>
        public OrderModel Map(Order entity)
        {
            // Modifications are sorted by ModificationNo descending before the IsActive filter.
            // For example, active 1 and 3 with inactive 2 yield [3, 1], and each result carries
            // only five fields.
            return new OrderModel
            {
                Id = entity.Id,
                Program = new ProgramSummaryModel { Id = entity.Program_Id, Name = entity.Program.Name },
                Description = entity.Description,
                CostCommulative = PropertyHelper.TruncateDecimal(entity.CostComulative, 2),
                FeeCommulative = PropertyHelper.TruncateDecimal(entity.FeeComulative, 2),
                ObligatedAmount = PropertyHelper.TruncateDecimal(entity.ObligatedAmount,2),
                FixedPriceCommulative = PropertyHelper.TruncateDecimal(entity.FixedPriceComulative,2),
                TotalCommulative = PropertyHelper.TruncateDecimal(entity.TotalComulative, 2),
                Customer = entity.Customer != null ? _contactMapper.Map(entity.Customer) : null,
                ContractAdmin = entity.ContractAdmin != null ? _contactMapper.Map(entity.ContractAdmin) : null,
                ContractAdminBackup = entity.ContractAdminBackUp != null ? _contactMapper.Map(entity.ContractAdminBackUp) : null,
                PaymentOffice = entity.PaymentOffice != null ? _contactMapper.Map(entity.PaymentOffice) : null,
                OrderModifications = entity.OrderModifications.OrderByDescending(m => m.ModificationNo)
                                                              .Where(om => om.IsActive).Select(om => new OrderModificationModel
                                                              {
                                                                  Id = om.Id,
                                                                  ModificationNo = om.ModificationNo,
                                                                  EffactiveDate = om.EffactiveDate,
                                                                  PopFrom = om.PopFrom,
                                                                  PopTo = om.PopTo,
                                                              })
                                                              .ToList(),
                OrderType = entity.OrderType == null ? null :
                            new OrderTypeModel
                            {
                                Id = entity.OrderType.Id,
                                Name = entity.OrderType.Name
                            },
                OrderNo = entity.OrderNo,
                OrderScope = entity.OrderScope == null ? null :
                            new OrderScopeModel
                            {
                                Id = entity.OrderScope.Id,
                                Name = entity.OrderScope.Name
                            },
                PopFrom = entity.PopFrom,
                PopTo = entity.PopTo,
                RespCenter = entity.RespCenter,
                EffactiveDate = entity.EffactiveDate,
                PerposalDate = entity.PerposalDate,
                LimitofFundsAmount = PropertyHelper.TruncateDecimal(entity.LimitofFundsAmount,2),
                LimitofFundsNotification = entity.LimitofFundsNotification,
                LimitofFundsPercent = entity.LimitofFundsPercent,
                SecurityRequirementNotes = entity.SecurityRequirementNotes,
                SecurityRequirements = entity.SecurityRequirements,
                ContractingOfficers = _contactMapper.MapList(entity.ContractingOfficers.ToList()),
                AccountManagers = _contactMapper.MapList(entity.AccountingManagers.ToList())
            };
        }

        /// <summary>
        /// Summary projection that leaves contacts, modifications, funds-limit and security fields
        /// at their OrderModel defaults. Each order still needs Program loaded, because
        /// Program.Name is read. An empty input gives an empty list.
        /// </summary>
        public IList<OrderModel> MapList(IList<Order> entities)
        {
            return entities.Select(entity => new OrderModel
            {
                Id = entity.Id,
                Program = new ProgramSummaryModel { Id = entity.Program_Id, Name = entity.Program.Name },
                Description = entity.Description,
                CostCommulative =  PropertyHelper.TruncateDecimal(entity.CostComulative, 2),
                FeeCommulative =  PropertyHelper.TruncateDecimal(entity.FeeComulative, 2),
                ObligatedAmount = PropertyHelper.TruncateDecimal(entity.ObligatedAmount,2),
                FixedPriceCommulative = PropertyHelper.TruncateDecimal(entity.FixedPriceComulative, 2),
                TotalCommulative = PropertyHelper.TruncateDecimal(entity.TotalComulative,2),
                OrderType = entity.OrderType == null ? null :
                           new OrderTypeModel
                           {
                               Id = entity.OrderType.Id,
                               Name = entity.OrderType.Name
                           },
                OrderNo = entity.OrderNo,
                OrderScope = entity.OrderScope == null ? null :
                           new OrderScopeModel
                           {
                               Id = entity.OrderScope.Id,
                               Name = entity.OrderScope.Name
                           },
                PopFrom = entity.PopFrom,
                PopTo = entity.PopTo,
                RespCenter = entity.RespCenter,
                EffactiveDate = entity.EffactiveDate,
                PerposalDate = entity.PerposalDate,

            }).ToList();
        }

        /// <summary>
        /// Mutates and returns the same entity instance; saving it is left to the caller. When
        /// entity.Id is 0, model.Program must be non-null because its Id is read.
        /// </summary>
        public Order Map(Order entity, OrderModel model)
        {
            // A null date in the model means "leave unchanged", so none of these four dates can be
            // cleared through this method.
            if(model.EffactiveDate.HasValue)
            {
                entity.EffactiveDate = model.EffactiveDate;
            }
            if(model.PerposalDate.HasValue)
            {
                entity.PerposalDate = model.PerposalDate;
            }
            if(model.PopFrom.HasValue)
            {
                entity.PopFrom = model.PopFrom;
            }

            if(model.PopTo.HasValue)
            {
                entity.PopTo = model.PopTo;
            }
            // An Id of 0 marks a new order, and the program is assigned only then. An existing
            // order keeps its program whatever model.Program holds.
            if (entity.Id == 0)
            {
                entity.Program = Program.Get(model.Program.Id);
            }
            // Unlike the dates, these fields are copied unconditionally, so a null or empty value
            // in the model overwrites the stored one.
            entity.OrderNo = model.OrderNo;
            entity.RespCenter = model.RespCenter;
            entity.Description = model.Description;
            entity.LimitofFundsAmount = model.LimitofFundsAmount;
            entity.LimitofFundsNotification = model.LimitofFundsNotification;
            entity.LimitofFundsPercent = model.LimitofFundsPercent;
            // Audit stamp in UTC. CurrentUser.Id is read directly, so a request with no current
            // user would throw here.
            entity.DateModified = DateTime.UtcNow;
            entity.ModifiedBy_Id = Entities.Common.Context.Instance.CurrentUser.Id;

            entity.SecurityRequirementNotes = model.SecurityRequirementNotes;
            entity.SecurityRequirements = model.SecurityRequirements;

            var type = entity.OrderType;
            // Lookups are fetched afresh by id, not copied from the model. A null model value or
            // an Id of 0 clears the reference; for example, OrderType { Id = 0 } sets OrderType to
            // null.
            entity.OrderType = model.OrderType != null && model.OrderType.Id != 0 ? OrderType.Get(model.OrderType.Id) : null;

            var scope = entity.OrderScope;
            entity.OrderScope = model.OrderScope != null && model.OrderScope.Id != 0 ? OrderScope.Get(model.OrderScope.Id) : null;

            var admin = entity.ContractAdmin;
            // Each single-contact reference follows the same rule: it loads by a non-zero id and
            // otherwise becomes null.
            entity.ContractAdmin = model.ContractAdmin != null && model.ContractAdmin.Id != 0 ? Entities.Contact.Get(model.ContractAdmin.Id) : null;

            var office = entity.PaymentOffice;
            entity.PaymentOffice = model.PaymentOffice != null && model.PaymentOffice.Id != 0 ? Entities.Contact.Get(model.PaymentOffice.Id) : null;

            var backup = entity.ContractAdminBackUp;
            entity.ContractAdminBackUp = model.ContractAdminBackup != null && model.ContractAdminBackup.Id != 0 ? Entities.Contact.Get(model.ContractAdminBackup.Id) : null;

            var customer = entity.Customer;
            entity.Customer = model.Customer != null && model.Customer.Id != 0 ? Entities.Contact.Get(model.Customer.Id) : null;

            //- setting the accounting managers

            if (model.AccountManagers != null)
            {
                // Adds model managers whose non-zero id is not yet present. ToList materializes
                // the matches before ForEach, so the collection is not modified while the query
                // enumerates it.
                model.AccountManagers
                    .Where(a => a.Id != 0 && entity.AccountingManagers.All(e => e.Id != a.Id))
                    .ToList()
                    .ForEach(e => entity.AccountingManagers.Add(Entities.Contact.Get(e.Id)));

                // Then removes entity managers absent from the model. For example, entity {1,2}
                // and model {2,3}: the add step gives {1,2,3} and the remove step gives {2,3}. A
                // null list leaves the collection untouched, while an empty list clears it.
                entity.AccountingManagers
                    .Where(e => model.AccountManagers.All(a => a.Id != e.Id))
                    .ToList()
                    .ForEach(e => entity.AccountingManagers.Remove(e));

            }

            // Contracting officers are synchronized with the same add-then-remove diff by id.
            if (model.ContractingOfficers != null)
            {
                model.ContractingOfficers
                    .Where(a => a.Id != 0 && entity.ContractingOfficers.All(e => e.Id != a.Id))
                    .ToList()
                    .ForEach(e => entity.ContractingOfficers.Add(Entities.Contact.Get(e.Id)));

                entity.ContractingOfficers
                    .Where(e => model.ContractingOfficers.All(a => a.Id != e.Id))
                    .ToList()
                    .ForEach(e => entity.ContractingOfficers.Remove(e));

            }

            // This is the instance passed in, now carrying the applied changes.
            return entity;
        }
    }
}
