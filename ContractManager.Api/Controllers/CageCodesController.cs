/*
 * Serves the cage code list on a parameterless GET. The list is read through CacheManager.GetOrSet
 * with the fixed key CageCode_getAll and the service call as factory, then returned in a success
 * ApiResult as JSON with status 200.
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
    public class CageCodesController : ApiController
    {
        private readonly ICageCodeService _service;

        public CageCodesController(ICageCodeService service)
        {
            _service = service;
        }

        [ResponseType(typeof(SwaggerApiResult<IList<CageCodeModel>>))]
        public HttpResponseMessage Get()
        {
            var result = CacheManager.GetOrSet("CageCode_getAll", () =>
            {
                return _service.Get();
            }, 60);
            // Success is used unconditionally, even for an empty list.
            return Request.CreateResponse(HttpStatusCode.OK, ApiResult<CageCodeModel>.Success(result), Configuration.Formatters.JsonFormatter);
        }
    }
}
