/*
 * Returns the active contract types sorted by Name, mapped to models through the injected mapper.
 * ToList runs the query first, so the mapper is given loaded entities rather than a pending query.
 * When no type is active, an empty list is mapped.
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
    public class ContractTypeService : IContractTypeService
    {
        private readonly IEntityToModelMapper<ContractType, ContractTypeModel> _mapper;

        public ContractTypeService(IEntityToModelMapper<ContractType, ContractTypeModel> mapper)
        {
            _mapper = mapper;
        }

        public IList<ContractTypeModel> Get()
        {
            var entities = Context.Instance.Container.ContractTypes.OrderBy(e => e.Name).Where(e => e.IsActive);
            return _mapper.MapList(entities.ToList());
        }

    }
}
