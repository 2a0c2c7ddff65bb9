using ContractManager.Contract.Common;

namespace ContractManager.Utilities.Helpers
{
    public static class ExceptionHelper
    {
        /// <summary>
        /// Throws the result's exception (a RuleViolation for a ValidationResult) when any rule
        /// failed.
        /// </summary>
        public static void Validate(IRuleResult result)
        {
            if (!result.IsSuccess)
            {
                throw result.GetException();
            }
        }
    }
}
