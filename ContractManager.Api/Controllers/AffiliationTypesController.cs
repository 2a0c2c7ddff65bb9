/*
 * Exposes the affiliation type list through a single parameterless GET. The service call is passed
 * to CacheManager.GetOrSet as a factory under a fixed key, and the result is returned in an
 * ApiResult success envelope with status 200 through the JSON formatter.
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
    public class AffiliationTypesController : ApiController
    {
        private readonly IAffiliationTypeService _service;

        public AffiliationTypesController(IAffiliationTypeService service)
        {
            _service = service;
        }

        [ResponseType(typeof(SwaggerApiResult<IList<AffiliationTypeModel>>))]
        public HttpResponseMessage Get()
        {
            var result = CacheManager.GetOrSet("AffiliationTypes_getAll", () =>
            {
                return _service.Get();
            }, 60);
            // There is no try block here, so any exception from the cache or the service leaves
            // the action unhandled.
            return Request.CreateResponse(HttpStatusCode.OK, ApiResult<AffiliationTypeModel>.Success(result), Configuration.Formatters.JsonFormatter);
        }
    }
}
