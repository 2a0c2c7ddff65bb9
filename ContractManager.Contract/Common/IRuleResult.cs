/*
 * Outcome of a rule evaluation: a success flag, the collected failure codes, a message, a
 * permission-denied marker and an exception form of the result; the generic variant also carries a
 * typed result value.
 */
using System.Collections.Generic;
using ContractManager.Contract.Common;
using System;

namespace ContractManager.Contract.Common
{
    public interface IRuleResult
    {
        bool IsSuccess { get; }
        IRuleResult AddFailure(string code);
        IRuleResult PermissionDenied();
        IList<string> FailureCodes { get; }
        string Message { get; }
        Exception GetException();
    }

    public interface IRuleResult<out TResult> : IRuleResult
    {
        TResult Result { get; }
    }
}
