/*
 * Applies a model's values onto a passed-in entity and returns a TEntity.
 */
namespace ContractManager.Contract.Common
{
    public interface IModelToEntityMapper<TEntity, in TModel>
    {
        TEntity Map(TEntity entity, TModel model);
    }
}
