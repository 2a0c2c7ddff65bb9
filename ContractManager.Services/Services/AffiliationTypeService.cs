/*
 * Returns every affiliation type as a list of models holding only Id and Name, sorted by name,
 * with no active-state filter.
 */
using ContractManager.Contract.Models;
using ContractManager.Contract.Services;
using ContractManager.Entities;
using ContractManager.Entities.Common;
using System.Collections.Generic;
using System.Linq;

namespace ContractManager.Services.Services
{
    public class AffiliationTypeService : IAffiliationTypeService
    {
        public IList<AffiliationTypeModel> Get()
        {
            return Context.Instance.Container.AffiliationTypes
                .OrderBy(e => e.Name)
                .Select(e => new AffiliationTypeModel
                {
                    Id = e.Id,
                    Name = e.Name
                }).ToList();
        }
    }
}
