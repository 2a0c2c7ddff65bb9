/*
 * Returns every active term ordered by name, projected into TermModel with its id, name and tree
 * position.
 */
using ContractManager.Contract.Models;
using ContractManager.Contract.Services;
using ContractManager.Entities.Common;
using System.Collections.Generic;
using System.Linq;
using ContractManager.Contract.Common;

namespace ContractManager.Services.Services
{
    public class TermService:ITermService
    {
        public IList<TermModel> Get()
        {
            return Context.Instance.Container.Terms.Where(e => e.IsActive).OrderBy(e => e.Name).Select(e => new TermModel()
            {
                Id = e.Id,
                Name = e.Name,
                TreePosition = e.TreePosition
            }).ToList();
        }
    }
}
