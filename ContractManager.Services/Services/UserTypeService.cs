/*
 * Returns every user type, with no active filter, ordered by name and converted to UserTypeModel
 * objects by the injected mapper.
 */
using System.Collections.Generic;
using ContractManager.Contract.Common;
using ContractManager.Contract.Models;
using ContractManager.Contract.Services;
using ContractManager.Entities;
using ContractManager.Entities.Common;
using System.Linq;

namespace ContractManager.Services.Services
{
    public class UserTypeService : IUserTypeService
    {
        private readonly IEntityToModelMapper<UserType, UserTypeModel> _mapper;
        public UserTypeService(IEntityToModelMapper<UserType, UserTypeModel> mapper)
        {
            _mapper = mapper;
        }

        public IList<UserTypeModel> Get()
        {
            var query = Context.Instance.Container.UserTypes.OrderBy(e => e.Name);
            // ToList loads the sorted entities first, so the mapper works on a finished list
            // rather than the query.
            return _mapper.MapList(query.ToList());
        }
    }
}
