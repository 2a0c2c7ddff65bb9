/*
 * Checks an order modification before it is saved: the parent order must be given and active, the
 * modification number must be non-empty, and no other active modification of that order may use
 * the same number.
 */
using ContractManager.Contract.Common;
using ContractManager.Contract.Models;
using ContractManager.Entities;
using ContractManager.Utilities.Common;

namespace ContractManager.Services.Validators
{
    public class OrderModificationValidator : IValidator<OrderModificationModel>
    {
        public IRuleResult Evaluate(OrderModificationModel param, string operation)
        {
            ValidationResult result = new ValidationResult();
            // An order Id of 0 counts as no order, so no lookup is made for it.
            if (param.Order == null || param.Order.Id == 0)
            {
                result.AddFailure("Order is required");
            }
            else
            {
                var order = Order.Get(param.Order.Id);
                if(order == null || !order.IsActive)
                {
                    result.AddFailure("Order not found");
                }
            }


            if (string.IsNullOrEmpty(param.ModificationNo))
            {
                result.AddFailure("Modification name is required");
            }

            // This runs whenever an order object is present, even if its Id is 0 or the number is
            // empty, so one model can gather several failures.
            if (param.Order != null)
            {
                var modification = OrderModification.Get(param.ModificationNo, param.Order.Id);
                // A match with the model's own Id is ignored, so an update that keeps its number
                // passes; inactive modifications with that number do not block it.
                if (modification != null && modification.Id != param.Id && modification.IsActive)
                {
                    result.AddFailure("Modification name is already in use");
                }
            }
            return result;
        }
    }
}
