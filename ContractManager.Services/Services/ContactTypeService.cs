/*
 * Lists every contact type sorted by Name, read from the shared Context.Instance container and
 * turned into models by the mapper passed to the constructor.
 */
using System.Collections.Generic;
using System.Linq;
using ContractManager.Contract.Common;
using ContractManager.Contract.Models;
using ContractManager.Contract.Services;
using ContractManager.Entities;
using ContractManager.Entities.Common;

namespace ContractManager.Services.Services
{
    public class ContactTypeService : IContactTypeService
    {
        private readonly IEntityToModelMapper<ContactType, ContactTypeModel> _mapper;

        public ContactTypeService(IEntityToModelMapper<ContactType, ContactTypeModel> mapper)
        {
            _mapper = mapper;
        }

        public IList<ContactTypeModel> Get()
        {
            var entities = Context.Instance.Container.ContactTypes.OrderBy(e => e.Name);
            // ToList runs the sorted query before mapping, so MapList gets a loaded list and the
            // models come back in Name order.
            return _mapper.MapList(entities.ToList());
        }
    }
}
