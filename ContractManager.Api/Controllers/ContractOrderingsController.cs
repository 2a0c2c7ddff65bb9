/*
 * Returns all contract orderings from a parameterless GET. The service call is the factory given
 * to CacheManager.GetOrSet under ContractOrdering_getAll, with 60 as the final argument, and the
 * result goes out as an ApiResult success in JSON with status 200.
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
    public class ContractOrderingsController : ApiController
    {
        private readonly IContractOrderingService _service;

        public ContractOrderingsController(IContractOrderingService service)
        {
            _service = service;
        }

        [ResponseType(typeof(SwaggerApiResult<IList<ContractOrderingModel>>))]
        public HttpResponseMessage Get()
        {
            var result = CacheManager.GetOrSet("ContractOrdering_getAll", () =>
            {
                return _service.Get();
            }, 60);
            // Nothing catches exceptions here, so a service failure is not turned into a failure
            // envelope.
            return Request.CreateResponse(HttpStatusCode.OK, ApiResult<ContractOrderingModel>.Success(result), Configuration.Formatters.JsonFormatter);
        }
    }
}
