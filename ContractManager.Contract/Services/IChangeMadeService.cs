/*
 * Returns the whole change made lookup list; it takes no filter.
 */
using ContractManager.Contract.Models;
using System.Collections.Generic;

namespace ContractManager.Contract.Services
{
    public interface IChangeMadeService
    {
        IList<ChangeMadeModel> Get();
    }
}
