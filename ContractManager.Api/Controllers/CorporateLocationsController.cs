/*
 * Returns every corporate location from a parameterless GET. The service call is passed as a
 * factory to CacheManager.GetOrSet under a fixed key, and the list is sent back in a success
 * ApiResult through the JSON formatter with status 200.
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
    public class CorporateLocationsController : ApiController
    {
        private readonly ICorporateLocationService _service;

        public CorporateLocationsController(ICorporateLocationService service)
        {
            _service = service;
        }

        [ResponseType(typeof(SwaggerApiResult<IList<CorporateLocationModel>>))]
        public HttpResponseMessage Get()
        {
            // The fixed key means one entry serves every caller; a key clash with another
            // controller would make both share that entry.
            var result = CacheManager.GetOrSet("CorporateLocation_getAll", () =>
            {
                return _service.Get();
            }, 60);
            return Request.CreateResponse(HttpStatusCode.OK, ApiResult<CorporateLocationModel>.Success(result), Configuration.Formatters.JsonFormatter);
        }
    }
}
