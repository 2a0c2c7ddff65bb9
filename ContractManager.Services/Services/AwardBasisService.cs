/*
 * Returns the active award bases as models sorted by name, each carrying its Id, Name and
 * TreePosition.
 */
using ContractManager.Contract.Models;
using ContractManager.Contract.Services;
using ContractManager.Entities.Common;
using System.Collections.Generic;
using System.Linq;

namespace ContractManager.Services.Services
{
    public class AwardBasisService : IAwardBasisService
    {
        public IList<AwardBasisModel> Get()
        {
            // Sorting happens before the IsActive filter, but the filter keeps the order, so the
            // list stays sorted by name; ToList runs the query once.
            return Context.Instance.Container.AwardBasis
                .OrderBy(e => e.Name)
                .Where(e => e.IsActive)
                .Select(e => new AwardBasisModel
                {
                    Id = e.Id,
                    Name = e.Name,
                    TreePosition = e.TreePosition
                }).ToList();
        }
    }
}
