using System;
using System.Collections.Generic;
using ContractManager.Contract.Common;
using ContractManager.Utilities.Exceptions;

namespace ContractManager.Utilities.Common
{
    /// <summary>
    /// Collects every failure of a validator; it succeeds while no failure has been added.
    /// </summary>
    public class ValidationResult : IRuleResult
    {
        public bool IsSuccess
        {
            get { return FailureCodes.Count == 0; }
        }

        public IList<string> FailureCodes { get; } = new List<string>();

        /// <summary>
        /// All failures in the order they were added, separated by ", ".
        /// </summary>
        public string Message
        {
            get { return string.Join(", ", FailureCodes); }
        }

        public IRuleResult AddFailure(string code)
        {
            FailureCodes.Add(code);
            return this;
        }

        public IRuleResult PermissionDenied()
        {
            return AddFailure("Permission denied");
        }

        public Exception GetException()
        {
            return new RuleViolation(Message);
        }
    }
}
