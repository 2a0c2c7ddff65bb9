/*
 * Converts entities to models, either one at a time or as a whole list.
 */
using System.Collections.Generic;

namespace ContractManager.Contract.Common
{
    public interface IEntityToModelMapper<TEntity, TModel>
    {
        TModel Map(TEntity entity);
        IList<TModel> MapList(IList<TEntity> entities);
    }
}
