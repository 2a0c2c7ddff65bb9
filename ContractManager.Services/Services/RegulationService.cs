/*
 * Returns the active regulations sorted by name, read from the shared Context.Instance.Container.
 * Each entity's Id, Name, TextClass and TreePosition are copied into a RegulationModel.
 */
using System.Collections.Generic;
using ContractManager.Contract.Common;
using ContractManager.Contract.Models;
using ContractManager.Contract.Services;
using ContractManager.Contract.QueryFilters;
using ContractManager.Entities.Common;
using ContractManager.Entities;
using ContractManager.Utilities.Exceptions;
using ContractManager.Utilities.Helpers;
using System.Linq;
using System.Collections;
using ContractManager.Utilities.Common;

namespace ContractManager.Services.Services
{
    public class RegulationService : IRegulationService
    {
        public IList<RegulationModel> Get()
        {
            // Inactive rows are dropped before sorting, and ToList runs the query at once. With no
            // active regulation the caller gets an empty list, not null.
            return Context.Instance.Container.Regulations
                .Where(e => e.IsActive)
                .OrderBy(e => e.Name)
                .Select(e => new RegulationModel
                {
                    Id = e.Id,
                    Name = e.Name,
                    TextClass = e.TextClass,
                    TreePosition = e.TreePosition

                })
                .ToList();
        }
    }
}
