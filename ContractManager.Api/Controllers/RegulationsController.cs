/*
 * Returns every regulation as JSON, read through CacheManager under the single key
 * Regulation_getAll so all callers share one cached list. Exceptions are not caught here and pass
 * to the Web API pipeline.
 */
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Web.Http;
using System.Web.Http.Description;
using ContractManager.Api.Common;
using ContractManager.Contract.Models;
using ContractManager.Contract.Services;
using ContractManager.Services.Common;
using ContractManager.Utilities.Common;

namespace ContractManager.Api.Controllers
{
    [ContractMangerAuth]
    public class RegulationsController : ApiController
    {
        private readonly IRegulationService _service;
        public RegulationsController(IRegulationService service)
        {
            _service = service;
        }

        [ResponseType(typeof(SwaggerApiResult<IList<RegulationModel>>))]
        public HttpResponseMessage Get()
        {
            var result = CacheManager.GetOrSet("Regulation_getAll", ()=>_service.Get());
            return Request.CreateResponse(HttpStatusCode.OK, ApiResult<RegulationModel>.Success(result), Configuration.Formatters.JsonFormatter);
        }
    }
}
