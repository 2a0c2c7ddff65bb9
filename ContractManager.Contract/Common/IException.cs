/*
 * Error shape exposing a string code, a user message object and an integer violation code.
 */
namespace ContractManager.Contract.Common
{
    public interface IException
    {
        string Code { get; }
        object UserMessage { get; }
        int ViolationCode { get; }
    }
}
