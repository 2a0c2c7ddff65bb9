/*
 * Converts order modification entities into API models, and applies models back onto entities. Map
 * builds a detailed single-item model that includes change type and adjustment types. MapList
 * builds list items that also carry the parent order's description and order type. The reverse Map
 * copies model values onto the given entity and resolves related records by Id through their
 * static Get lookups. It also stamps the modification time and current user, and keeps the
 * change-made collection in step with the model.
 */
using ContractManager.Contract.Common;
using ContractManager.Contract.Models;
using ContractManager.Entities;
using ContractManager.Entities.Common;
using ContractManager.Utilities.Helpers;
using System.Collections.Generic;
using System.Linq;

namespace ContractManager.Services.Mappers
{
    public class OrderModificationMapper : IEntityToModelMapper<OrderModification, OrderModificationModel>, IModelToEntityMapper<OrderModification, OrderModificationModel>
    {
        /// <summary>
        /// Builds the single-item model. Related lookups are copied only when present. entity.Order
        /// is dereferenced without a check, so it must not be null.
        /// </summary>
        public OrderModificationModel Map(OrderModification entity)
        {
            // When the modification has no order type, Description comes from the parent order.
            // Otherwise it is the change-made names joined with a comma and space, so names A and
            // B give "A, B". TotalAmount adds the three raw calculated amounts and passes the sum
            // to the helper once, rather than adding the already-processed figures.
            OrderModificationModel item = new OrderModificationModel
            {
                Id = entity.Id,
                ModificationNo = entity.ModificationNo,
                Description = entity.OrderType == null ? entity.Order.Description : string.Join(", ", entity.ChangeMades.Select(c => c.Name)),
                CostAmount = entity.CostAmount,
                FeeAmount = entity.FeeAmount,
                CalculatedObligatedAmount = PropertyHelper.TruncateDecimal(entity.CalculatedObligatedAmount, 2),
                CalculatedCostAmount = PropertyHelper.TruncateDecimal(entity.CalculatedCostAmount, 2),
                CalculatedFeeAmount = PropertyHelper.TruncateDecimal(entity.CalculatedFeeAmount, 2),
                CalculatedFixedPriceAmount = PropertyHelper.TruncateDecimal(entity.CalculatedFixedPriceAmount, 2),
                ObligatedAmount = entity.ObligatedAmount,
                FixedPriceAmount = entity.FixedPriceAmount,
                CostAmountAdjustmentType = entity.CostAmountAdjustmentType,
                FeeAmountAdjustmentType = entity.FeeAmountAdjustmentType,
                FixedPriceAmountAdjustmentType = entity.FixedPriceAmountAdjustmentType,
                ObligatedAmountAdjustmentType = entity.ObligatedAmountAdjustmentType,
                TotalAmount = PropertyHelper.TruncateDecimal(entity.CalculatedCostAmount + entity.CalculatedFeeAmount + entity.CalculatedFixedPriceAmount, 2),
                ChangeType = entity.ChangeType == null ? null : new ChangeTypeModel
                {
                    Id = entity.ChangeType.Id,
                    Name = entity.ChangeType.Name
                },
                OrderType = entity.OrderType == null ? null : new OrderTypeModel
                {
                    Id = entity.OrderType.Id,
                    Name = entity.OrderType.Name
                },
                OrderScope = entity.OrderScope == null ? null : new OrderScopeModel
                {
                    Id = entity.OrderScope.Id,
                    Name = entity.OrderScope.Name
                },
                PopFrom = entity.PopFrom,
                PopTo = entity.PopTo,
                EffactiveDate = entity.EffactiveDate,
                PerposalDate = entity.PerposalDate,
                Order = new OrderModel
                {
                    Id = entity.Order_Id,
                    OrderNo = entity.Order.OrderNo
                }
            };
            // Change-mades are copied after the initializer into a new list of Id/Name pairs. An
            // entity with no change-mades gets an empty list.
            item.ChangeMades = entity.ChangeMades.Select(m => new ChangeMadeModel
            {
                Id = m.Id,
                Name = m.Name
            }).ToList();
            return item;
        }

        /// <summary>
        /// Projects each entity into a list item. Unlike Map, it joins change-made names with a
        /// bare comma, so A and B give "A,B". It also fills the parent order's description and
        /// order type, and leaves ChangeType and the four adjustment types unset.
        /// </summary>
        public IList<OrderModificationModel> MapList(IList<OrderModification> entities)
        {
            return entities.Select(entity => new OrderModificationModel
            {
                Id = entity.Id,
                Description = entity.OrderType == null ? entity.Order.Description : string.Join(",", entity.ChangeMades.Select(c => c.Name)),
                ModificationNo = entity.ModificationNo,
                CostAmount = entity.CostAmount,
                FeeAmount = entity.FeeAmount,
                ObligatedAmount = entity.ObligatedAmount,
                FixedPriceAmount = entity.FixedPriceAmount,
                PerposalDate = entity.PerposalDate,
                CalculatedObligatedAmount = PropertyHelper.TruncateDecimal(entity.CalculatedObligatedAmount, 2),
                CalculatedCostAmount = PropertyHelper.TruncateDecimal(entity.CalculatedCostAmount, 2),
                CalculatedFeeAmount = PropertyHelper.TruncateDecimal(entity.CalculatedFeeAmount, 2),
                CalculatedFixedPriceAmount = PropertyHelper.TruncateDecimal(entity.CalculatedFixedPriceAmount, 2),
                TotalAmount = PropertyHelper.TruncateDecimal(entity.CalculatedCostAmount + entity.CalculatedFeeAmount + entity.CalculatedFixedPriceAmount, 2),
                Order = new OrderModel
                {
                    Id = entity.Order_Id,
                    OrderNo = entity.Order.OrderNo,
                    Description = entity.Order.Description,
                    OrderType = entity.Order.OrderType == null ? null : new OrderTypeModel
                    {
                        Id = entity.Order.OrderType.Id,
                        Name = entity.Order.OrderType.Name,
                    }
                },
                OrderType = entity.OrderType == null ? null : new OrderTypeModel
                {
                    Id = entity.OrderType.Id,
                    Name = entity.OrderType.Name,
                },
                OrderScope = entity.OrderScope == null ? null : new OrderScopeModel
                {
                    Id = entity.OrderScope.Id,
                    Name = entity.OrderScope.Name,
                },
                PopFrom = entity.PopFrom,
                PopTo = entity.PopTo,
                EffactiveDate = entity.EffactiveDate,
                ChangeMades = entity.ChangeMades.Select(m => new ChangeMadeModel
                {
                    Id = m.Id,
                    Name = m.Name
                }).ToList()
            }).ToList();
        }

        /// <summary>
        /// Copies model values onto entity and returns that same instance. An Id of 0 marks an
        /// entity not yet saved, and only then is the parent order looked up from model.Order.Id.
        /// So model.Order must be set for new entities, and an existing modification's order is not
        /// changed here.
        /// </summary>
        public OrderModification Map(OrderModification entity, OrderModificationModel model)
        {
            if (entity.Id == 0)
            {
                entity.Order = Order.Get(model.Order.Id);
            }
            entity.Description = model.Description;
            entity.ModificationNo = model.ModificationNo;
            entity.CostAmount = model.CostAmount;
            entity.FeeAmount = model.FeeAmount;
            entity.ObligatedAmount = model.ObligatedAmount;
            entity.FixedPriceAmount = model.FixedPriceAmount;
            entity.CostAmountAdjustmentType = model.CostAmountAdjustmentType;
            entity.FeeAmountAdjustmentType = model.FeeAmountAdjustmentType;
            entity.FixedPriceAmountAdjustmentType = model.FixedPriceAmountAdjustmentType;
            entity.ObligatedAmountAdjustmentType = model.ObligatedAmountAdjustmentType;
            entity.PopFrom = model.PopFrom;
            entity.PopTo = model.PopTo;
            entity.EffactiveDate = model.EffactiveDate;
            // The modification time and the current context user are stamped on every call,
            // whatever the model holds.
            entity.DateModified = System.DateTime.UtcNow;
            entity.ModifiedBy = User.Get(Context.Instance.CurrentUser.Id);
            entity.PerposalDate = model.PerposalDate;
            // The discarded read runs the property getter before the reassignment below; its value
            // is not used. The same pattern comes before OrderScope and ChangeType. A null model
            // reference or an Id of 0 clears the relation to null.
            _ = entity.OrderType;
            entity.OrderType = model.OrderType != null && model.OrderType.Id != 0 ? OrderType.Get(model.OrderType.Id) : null;

            _ = entity.OrderScope;
            entity.OrderScope = model.OrderScope != null && model.OrderScope.Id != 0 ? OrderScope.Get(model.OrderScope.Id) : null;

            _ = entity.ChangeType;
            entity.ChangeType = model.ChangeType != null && model.ChangeType.Id != 0 ? ChangeType.Get(model.ChangeType.Id) : null;

            // A null model list leaves the collection untouched. Otherwise, change-mades with a
            // nonzero Id that the entity lacks are fetched and added. For saved entities, entries
            // missing from the model are then removed. Each query is turned into a list first, so
            // the collection is not changed while it is being enumerated. Example: entity {1, 2}
            // and model {2, 3} adds 3, then removes 1, leaving {2, 3}.
            if (model.ChangeMades != null)
            {
                model.ChangeMades.Where(m => m.Id != 0 && entity.ChangeMades.All(e => e.Id != m.Id)).ToList().ForEach(item => entity.ChangeMades.Add(ChangeMade.Get(item.Id)));
                if (entity.Id != 0)
                {
                    entity.ChangeMades.Where(m => model.ChangeMades.All(e => e.Id != m.Id)).ToList().ForEach(item => entity.ChangeMades.Remove(ChangeMade.Get(item.Id)));
                }
            }
            return entity;
        }
    }
}
