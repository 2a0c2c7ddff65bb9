/*
 * Returns every service offering from IServiceOfferingService as a JSON ApiResult, cached under
 * one fixed key.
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
    public class ServiceOfferingsController : ApiController
    {
        private readonly IServiceOfferingService _service;

        public ServiceOfferingsController(IServiceOfferingService service)
        {
            _service = service;
        }

        [ResponseType(typeof(SwaggerApiResult<IList<ServiceOfferingModel>>))]
        public HttpResponseMessage Get()
        {
            // The key ServiceOffering_getAll is the same for all callers, and the service call is
            // passed as a lambda to CacheManager.GetOrSet; exceptions are not caught here.
            var result = CacheManager.GetOrSet("ServiceOffering_getAll", () => _service.Get());
            return Request.CreateResponse(HttpStatusCode.OK, ApiResult<ServiceOfferingModel>.Success(result), Configuration.Formatters.JsonFormatter);
        }
    }
}
