using System;
using ContractManager.Contract.Common;

namespace ContractManager.Utilities.Exceptions
{
    /// <summary>
    /// A broken business rule; its message is meant for the user and is sent back in a failure
    /// ApiResult.
    /// </summary>
    public class RuleViolation : Exception, IException
    {
        public RuleViolation(string message) : base(message)
        {
        }

        public string Code
        {
            get { return "RuleViolation"; }
        }

        public object UserMessage
        {
            get { return Message; }
        }

        public int ViolationCode
        {
            get { return 0; }
        }
    }
}
