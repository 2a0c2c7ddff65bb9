using System.Collections.Generic;
using ContractManager.Utilities.Exceptions;

namespace ContractManager.Utilities.Common
{
    /// <summary>
    /// The JSON body of every API answer. A rule failure is still sent with HTTP 200, so clients
    /// read IsSuccess and Message to tell the two apart.
    /// </summary>
    public class ApiResult<T>
    {
        public bool IsSuccess { get; set; }
        public T Data { get; set; }
        public string Message { get; set; }

        public static ApiResult<T> Success(T data)
        {
            return new ApiResult<T> { IsSuccess = true, Data = data };
        }

        /// <summary>
        /// A list of T: the look-up lists and bulk creates answer with their rows as Data.
        /// </summary>
        public static ApiResult<IList<T>> Success(IList<T> data)
        {
            return new ApiResult<IList<T>> { IsSuccess = true, Data = data };
        }

        public static ApiResult<T> Failure(string message)
        {
            return new ApiResult<T> { IsSuccess = false, Message = message };
        }

        public static ApiResult<T> Failure(RuleViolation violation)
        {
            return Failure(violation.UserMessage as string);
        }
    }
}
