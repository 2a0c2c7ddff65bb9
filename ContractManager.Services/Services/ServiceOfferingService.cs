/*
 * Lists active service offerings from the shared container, sorted by name, as
 * ServiceOfferingModel objects holding Id, Name and TreePosition.
 */
using System.Collections.Generic;
using ContractManager.Contract.Common;
using ContractManager.Contract.Models;
using ContractManager.Contract.Services;
using ContractManager.Entities.Common;
using ContractManager.Entities;
using ContractManager.Utilities.Exceptions;
using System.Linq;
namespace ContractManager.Services.Services
{
    public class ServiceOfferingService : IServiceOfferingService
    {
        public IList<ServiceOfferingModel> Get()
        {
            // Only active rows are sorted and projected. ToList returns a finished list, which is
            // empty rather than null when nothing is active.
            return Context.Instance.Container.ServiceOfferings
                .Where(e => e.IsActive)
                .OrderBy(e => e.Name)
                .Select(e => new ServiceOfferingModel
                {
                    Id = e.Id,
                    Name = e.Name,
                    TreePosition = e.TreePosition
                })
                .ToList();
        }
    }
}
