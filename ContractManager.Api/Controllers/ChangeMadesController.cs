/*
 * Serves the whole list of change-made entries through one parameterless GET. The result is
 * wrapped in an ApiResult success envelope and written with the JSON formatter, and the service is
 * reached only through CacheManager.GetOrSet under one fixed key.
 */
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Web.Http;
using ContractManager.Api.Common;
using ContractManager.Contract.Models;
using ContractManager.Contract.Services;
using ContractManager.Services.Common;
using ContractManager.Utilities.Common;
using ContractManager.Entities.Common;
using System.Web.Http.Description;

namespace ContractManager.Api.Controllers
{

    [ContractMangerAuth]
    public class ChangeMadesController : ApiController
    {

        private readonly IChangeMadeService _service = null;


        public ChangeMadesController(IChangeMadeService service)
        {
            _service = service;
        }

        [ResponseType(typeof(SwaggerApiResult<IList<ChangeMadeModel>>))]
        public HttpResponseMessage Get()
        {
            // The key "ChangeMade_getAll" is a constant, so every caller shares one cache entry.
            // The lambda defers _service.Get, so the call runs only when CacheManager invokes it.
            return Request.CreateResponse(HttpStatusCode.OK, ApiResult<ChangeMadeModel>.Success(CacheManager.GetOrSet("ChangeMade_getAll", () => { return _service.Get(); }, 60)), Configuration.Formatters.JsonFormatter);
        }

    }

}
