/*
 * Lists, fetches, creates, updates and deletes orders, validating models with the injected
 * validator and mapping between Order entities and OrderModel with the two injected mappers.
 * Create, update and delete each run inside a ContractManagerTransactionalScope, call Save, and
 * then drop the "Program" and "Order" cache entries. Create and update also record the change
 * through DbLogger.
 */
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
using System;
using System.Collections.Generic;
using System.Linq;

namespace ContractManager.Services.Services
{
    public class OrderService : IOrderService
    {
        private readonly IEntityToModelMapper<Order, OrderModel> _mapper;
        private readonly IModelToEntityMapper<Order, OrderModel> _entityMapper;
        private readonly IValidator<OrderModel> _validator;

        public OrderService(IEntityToModelMapper<Order, OrderModel> mapper, IModelToEntityMapper<Order, OrderModel> entityMapper, IValidator<OrderModel> validator)
        {
            _mapper = mapper;
            _entityMapper = entityMapper;
            _validator = validator;
        }

        /// <summary>
        /// Builds the active-order query, narrows it to one program when filter.ProgramId is not 0,
        /// sorts it by numeric order number and hands it to PageHelper for the requested page.
        /// </summary>
        public Page<OrderModel> Get(OrderQueryFilter filter)
        {
            var query = Context.Instance.Container.Orders.Where(o => o.IsActive);
            if (filter.ProgramId != 0)
            {
                query = query.Where(e => e.Program_Id == filter.ProgramId);
            }
            int orderNumber = 0;
            // ToList loads every matching order into memory first, because the sort key comes from
            // int.TryParse in C#. Order numbers that do not parse get Int32.MinValue and sort
            // first, and the stable OrderBy keeps them in their loaded order. For example, "12",
            // "A1", "3" becomes "A1", "3", "12", where a text sort would put "12" before "3".
            var orders = PageHelper<Order>.ApplyPaging(query.ToList().OrderBy(e => int.TryParse(e.OrderNo, out orderNumber) ? orderNumber : Int32.MinValue).AsQueryable(), filter);
            // Only the current page's orders are mapped; page size and number come from the filter
            // and the totals from the paging result.
            return new MappedPage<OrderModel>(_mapper.MapList(orders.Data), filter.PageSize, filter.PageNo, orders.TotalPage, orders.TotalRecords, filter.ServerPaging);
        }

        public OrderModel Get(int id)
        {
            var order = Order.Get(id);
            // An inactive order is reported the same way as one that does not exist.
            if (order == null || !order.IsActive)
            {
                throw new RuleViolation("Order does not exist");
            }
            return _mapper.Map(order);
        }

        public OrderModel Create(OrderModel model)
        {
            // The model is checked under the "create" rule set before any transaction scope is
            // opened.
            ExceptionHelper.Validate(_validator.Evaluate(model, "create"));
            
            using (var scope = new ContractManagerTransactionalScope())
            {
                // The mapper fills a new Order from the model; the active flag, UTC creation time
                // and creator are set afterwards, so model values cannot override them.
                var entity = _entityMapper.Map(new Order(), model);
                entity.IsActive = true;
                entity.DateCreated = DateTime.UtcNow;
                entity.CreatedBy = User.Get(Context.Instance.CurrentUser.Id);
                scope.Container.Orders.Add(entity);
                // Cache removal and logging come after Save, so they are skipped if saving throws.
                scope.Save();
                //Refersh cache
                CacheManager.Remove("Program");
                CacheManager.Remove("Order");
                //Log
                DbLogger.Log(entity, null);
                return _mapper.Map(entity);
            }
        }

        public OrderModel Update(int id, OrderModel model, string section)
        {
            model.Id = id;
            ExceptionHelper.Validate(_validator.Evaluate(model, "update"));
            using (var scope = new ContractManagerTransactionalScope())
            {
                var entity = Order.Get(id);
                if (entity == null || !entity.IsActive)
                {
                    throw new RuleViolation("Order does not exist");
                }
                if (string.IsNullOrWhiteSpace(section))
                {
                    throw new RuleViolation("Not sure which section to update");
                }
                // A copy of the values before the section methods change entity, for the log.
                var prev = scope.Container.Entry(entity).CurrentValues.ToObject();
                // ToUpper makes the section name case-insensitive, so "financials" selects
                // FINANCIALS. A name that matches no case changes no fields, yet the order is
                // still stamped with the modifier and time and saved.
                switch (section.ToUpper())
                {
                    case "DETAILS":
                        entity = UpdateDetails(entity, model, scope);
                        break;
                    case "FINANCIALS":
                        entity = UpdateFinancials(entity, model, scope);
                        break;
                    case "DECENTRALIZED_ORDER":
                        entity = UpdateDecentralizedOrder(entity, model, scope);
                        break;
                    case "CONTRACTING_OFFICER":
                        entity = UpdateContractingOfficer(entity, model, scope);
                        break;
                    case "ACCOUNT_MANAGER":
                        entity = UpdateAccountManager(entity, model, scope);
                        break;
                    case "SECURITY":
                        entity = UpdateSecurity(entity, model, scope);
                        break;
                }
                entity.ModifiedBy_Id = Context.Instance.CurrentUser.Id;
                entity.DateModified = DateTime.UtcNow;
                scope.Save();
                // Refersh cache
                CacheManager.Remove("Program");
                CacheManager.Remove("Order");
                //Log
                DbLogger.Log(entity, prev);
                return _mapper.Map(entity);
            }            
        }


        /// <summary>
        /// Copies both security fields as given, so a null in the model clears the stored value.
        /// </summary>
        private Order UpdateSecurity(Order entity, OrderModel model, ContractManagerTransactionalScope scope)
        {
            entity.SecurityRequirementNotes = model.SecurityRequirementNotes;
            entity.SecurityRequirements = model.SecurityRequirements;
            return entity;
        }

        /// <summary>
        /// Makes the order's accounting managers match model.AccountManagers by Id. A null list
        /// leaves them untouched, and an empty list removes them all. Example: the order has 1 and
        /// 2 and the model sends 2, 3 and 0. The 0 is skipped, 3 is added and 1 is removed, leaving
        /// 2 and 3.
        /// </summary>
        private Order UpdateAccountManager(Order entity, OrderModel model, ContractManagerTransactionalScope scope)
        {
            if (model.AccountManagers != null)
            {
                // ToList finishes each selection before ForEach changes the collection, so the
                // collection is not altered while it is being enumerated.
                model.AccountManagers.Where(a =>
                    a.Id != 0 && entity.AccountingManagers.All(e => e.Id != a.Id))
                    .ToList()
                    .ForEach(e =>
                    {
                        entity.AccountingManagers.Add(Contact.Get(e.Id));
                    });

                entity.AccountingManagers.Where(e =>
                    model.AccountManagers.All(a => a.Id != e.Id))
                    .ToList()
                    .ForEach(e =>
                    {
                        entity.AccountingManagers.Remove(e);
                    });
            }
            return entity;
        }

        /// <summary>
        /// Applies the same add-and-remove sync as UpdateAccountManager to ContractingOfficers; a
        /// null list changes nothing.
        /// </summary>
        private Order UpdateContractingOfficer(Order entity, OrderModel model, ContractManagerTransactionalScope scope)
        {
            if (model.ContractingOfficers != null)
            {
                model.ContractingOfficers.Where(a =>
                    a.Id != 0 && entity.ContractingOfficers.All(e => e.Id != a.Id))
                    .ToList()
                    .ForEach(e =>
                    {
                        entity.ContractingOfficers.Add(Contact.Get(e.Id));
                    });

                entity.ContractingOfficers.Where(e =>
                    model.ContractingOfficers.All(a => a.Id != e.Id))
                    .ToList()
                    .ForEach(e =>
                    {
                        entity.ContractingOfficers.Remove(e);
                    });
            }
            return entity;
        }

        /// <summary>
        /// Each of the three contact links is reloaded by id from the model; a null reference or Id
        /// 0 sets the link to null.
        /// </summary>
        private Order UpdateDecentralizedOrder(Order entity, OrderModel model, ContractManagerTransactionalScope scope)
        {
            entity.ContractAdmin = (model.ContractAdmin != null && model.ContractAdmin.Id != 0) ?
                Contact.Get(model.ContractAdmin.Id) : null;
            entity.PaymentOffice = (model.PaymentOffice != null && model.PaymentOffice.Id != 0) ?
                Contact.Get(model.PaymentOffice.Id) : null;
            entity.ContractAdminBackUp = (model.ContractAdminBackup != null && model.ContractAdminBackup.Id != 0) ?
                Contact.Get(model.ContractAdminBackup.Id) : null;
            return entity;
        }

        /// <summary>
        /// The three limit-of-funds fields are copied as given, with no checks here.
        /// </summary>
        private Order UpdateFinancials(Order entity, OrderModel model, ContractManagerTransactionalScope scope)
        {
            entity.LimitofFundsAmount = model.LimitofFundsAmount;
            entity.LimitofFundsNotification = model.LimitofFundsNotification;
            entity.LimitofFundsPercent = model.LimitofFundsPercent;
            return entity;
        }

        /// <summary>
        /// OrderNo, type, scope, customer, RespCenter and Description are always overwritten, and a
        /// null reference or Id 0 clears type, scope or customer. The four dates are written only
        /// when the model has a value, so sending null keeps the stored date.
        /// </summary>
        private Order UpdateDetails(Order entity, OrderModel model, ContractManagerTransactionalScope scope)
        {
            entity.OrderNo = model.OrderNo;
            entity.OrderType = (model.OrderType != null && model.OrderType.Id != 0) ? 
                OrderType.Get(model.OrderType.Id) : null;
            entity.OrderScope = (model.OrderScope != null && model.OrderScope.Id != 0) ?
                OrderScope.Get(model.OrderScope.Id) : null;
            if (model.EffactiveDate.HasValue)
            {
                entity.EffactiveDate = model.EffactiveDate;
            }
            if (model.PerposalDate.HasValue)
            {
                entity.PerposalDate = model.PerposalDate;
            }
            if (model.PopFrom.HasValue)
            {
                entity.PopFrom = model.PopFrom;
            }
            if (model.PopTo.HasValue)
            {
                entity.PopTo = model.PopTo;
            }
            
            entity.Customer = (model.Customer != null && model.Customer.Id != 0) ?
                Contact.Get(model.Customer.Id) : null;
            entity.RespCenter = model.RespCenter;
            entity.Description = model.Description;
            return entity;
        }

        /// <summary>
        /// Looks the order up without checking IsActive, passes it to Order.Delete within the scope
        /// and saves. No log entry is written, and only the id is returned.
        /// </summary>
        public GenericIdModel<int> Delete(int id)
        {
            using (var scope = new ContractManagerTransactionalScope())
            {
                var order = scope.Container.Orders.SingleOrDefault(e => e.Id == id);
                if (order == null)
                {
                    throw new RuleViolation("Order not found");
                }
                Order.Delete(order,scope);
                scope.Save();
                // Refersh cache
                CacheManager.Remove("Order");
                CacheManager.Remove("Program");
            }
            return new GenericIdModel<int> { Id = id };
        }
    }
}
