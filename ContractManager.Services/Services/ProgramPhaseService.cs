/*
 * Lists every programme phase type, ordered by name and mapped to models through the injected
 * mapper, with no active filter applied.
 */
using System.Collections.Generic;
using System.Linq;
using ContractManager.Contract.Common;
using ContractManager.Contract.Models;
using ContractManager.Contract.Services;
using ContractManager.Entities;

namespace ContractManager.Services.Services
{
    public class ProgramPhaseService : IProgramPhaseService
    {
        private readonly IEntityToModelMapper<ProgramPhaseType, ProgramPhaseTypeModel> _mapper;

        public ProgramPhaseService(IEntityToModelMapper<ProgramPhaseType, ProgramPhaseTypeModel> mapper)
        {
            _mapper = mapper;
        }

        public IList<ProgramPhaseTypeModel> Get()
        {
            // The whole ordered set is loaded with ToList before mapping.
            var query = Entities.Common.Context.Instance.Container.ProgramPhaseTypes.OrderBy(e => e.Name);
            return _mapper.MapList(query.ToList());
        }
    }
}
