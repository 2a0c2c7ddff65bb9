/*
 * Checks an order before it is saved: its program must be given and active, the order number must
 * be non-empty, and no other active order under that program may use the same number.
 */
using ContractManager.Contract.Common;
using ContractManager.Contract.Models;
using ContractManager.Entities;
using ContractManager.Utilities.Common;

namespace ContractManager.Services.Validators
{
    public class OrderValidator : IValidator<OrderModel>
    {
        public IRuleResult Evaluate(OrderModel param, string operation)
        {
            ValidationResult result = new ValidationResult();
            if (param.Program == null)
            {
                result.AddFailure("Program is required");
            }
            else
            {
                // Only a null Program object is treated as missing here, so an Id of 0 is still
                // looked up and fails if no active program has it.
                var program = Program.Get(param.Program.Id);
                if(program == null || !program.IsActive)
                {
                    result.AddFailure("Program not found");
                }
            }
            

            if (string.IsNullOrEmpty(param.OrderNo))
            {
                result.AddFailure("Order name is required");
            }

            if (param.Program != null)
            {
                var order = Order.Get(param.OrderNo, param.Program.Id);
                // A match with the model's own Id is ignored, so an update that keeps its number
                // passes; inactive orders with that number do not block it.
                if (order != null && order.Id != param.Id && order.IsActive)
                {
                    result.AddFailure("Order name is already in use");
                }
            }
            return result;
        }
    }
}
