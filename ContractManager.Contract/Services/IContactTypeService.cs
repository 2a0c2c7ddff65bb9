/*
 * Contract for reading contact types; its Get method takes no filter.
 */
using ContractManager.Contract.Models;
using System.Collections.Generic;
using ContractManager.Contract.Common;

namespace ContractManager.Contract.Services
{
    public interface IContactTypeService
    {
        IList<ContactTypeModel> Get();
    }
}
