/*
 * Serves the list of program phase types as JSON, read through CacheManager under one fixed key so
 * every caller shares the same cached list. The action takes no filter and has no catch block. Any
 * exception from the service or the cache therefore goes to the Web API pipeline instead of
 * becoming a failure ApiResult.
 */
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Web.Http;
using System.Web.Http.Description;
using ContractManager.Api.Common;
using ContractManager.Contract.Common;
using ContractManager.Contract.Models;
using ContractManager.Contract.QueryFilters;
using ContractManager.Contract.Services;
using ContractManager.Services.Common;
using ContractManager.Utilities.Common;
using ContractManager.Utilities.Exceptions;

namespace ContractManager.Api.Controllers
{
    [ContractMangerAuth]
    public class ProgramPhasesController : ApiController
    {

        #region private members and constructors

        private readonly IProgramPhaseService _service;

        public ProgramPhasesController(IProgramPhaseService service)
        {
            _service = service;
        }
        #endregion

        #region web methods

        // GET api/programPhases
        [ResponseType(typeof(SwaggerApiResult<IList<ProgramPhaseTypeModel>>))]
        public HttpResponseMessage Get()
        {
            var result = CacheManager.GetOrSet("ProgramPhase_getAll",()=>_service.Get());
            return Request.CreateResponse(HttpStatusCode.OK, ApiResult<ProgramPhaseTypeModel>.Success(result), Configuration.Formatters.JsonFormatter);
        }
        #endregion
    }
}
