/*
 * Returns the whole competition lookup list; it takes no filter.
 */
using ContractManager.Contract.Models;
using System.Collections.Generic;

namespace ContractManager.Contract.Services
{
    public interface ICompetitionService
    {
        IList<CompetitionModel> Get();
    }
}
