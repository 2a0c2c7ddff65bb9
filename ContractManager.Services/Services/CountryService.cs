/*
 * Returns every country from the shared data container as id-and-name models, sorted by name;
 * ordering runs on the entity query before the projection.
 */
using System.Collections.Generic;
using System.Linq;
using ContractManager.Contract.Models;
using ContractManager.Contract.Services;
using ContractManager.Entities;
using ContractManager.Entities.Common;

namespace ContractManager.Services.Services
{
    public class CountryService:ICountryService
    {
        public IList<CountryModel> Get()
        {
            return Context.Instance.Container.Countries.OrderBy(e => e.Name).Select(e => new CountryModel
            {
                Id = e.Id,
                Name = e.Name
            }).ToList();
        }
    }
}
