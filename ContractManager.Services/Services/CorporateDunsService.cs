/*
 * Returns the active CorporateDuns entries sorted by Name, each reduced to a model holding only
 * Id, Name and TreePosition. Sorting before the IsActive filter does not change the result, and
 * when no row is active the result is an empty list.
 */
using ContractManager.Contract.Common;
using ContractManager.Contract.Models;
using ContractManager.Contract.Services;
using ContractManager.Entities;
using ContractManager.Entities.Common;
using System.Collections.Generic;
using System.Linq;

namespace ContractManager.Services.Services
{
    public class CorporateDunsService : ICorporateDunsService
    {
        public IList<CorporateDunsModel> Get()
        {
            var entities = Context.Instance.Container.CorporateDunses.OrderBy(e => e.Name).Where(e => e.IsActive);
            return
                entities
                .Select(e => new CorporateDunsModel
                {
                    Id = e.Id,
                    Name = e.Name,
                    TreePosition = e.TreePosition
                })
                .ToList();
        }
    }
}
