/*
 * A rule evaluates one parameter for a named operation and yields an IRuleResult.
 */
namespace ContractManager.Contract.Common
{
    public interface IRule<in TParam>
    {
        IRuleResult Evaluate(TParam param, string operation);
    }
}
