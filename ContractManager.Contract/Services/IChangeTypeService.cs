/*
 * Returns the whole change type lookup list; it takes no filter.
 */
using ContractManager.Contract.Models;
using System.Collections.Generic;

namespace ContractManager.Contract.Services
{
    public interface IChangeTypeService
    {
        IList<ChangeTypeModel> Get();
    }
}
