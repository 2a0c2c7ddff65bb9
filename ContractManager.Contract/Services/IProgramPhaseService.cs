/*
 * Returns program phase type models as a plain list, taking no filter arguments.
 */
using ContractManager.Contract.Models;
using System.Collections.Generic;

namespace ContractManager.Contract.Services
{
    public interface IProgramPhaseService
    {
        IList<ProgramPhaseTypeModel> Get();
    }
}
