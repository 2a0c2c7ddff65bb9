namespace ContractManager.Contract.Common
{
    /// <summary>
    /// Checks a model before the given operation; the result lists every failure.
    /// </summary>
    public interface IValidator<in TModel> : IRule<TModel>
    {
    }
}
