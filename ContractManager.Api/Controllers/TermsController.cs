/*
 * Returns all terms from ITermService as a JSON ApiResult, cached under one fixed key.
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
    public class TermsController : ApiController
    {
        private readonly ITermService _service;

        public TermsController(ITermService service)
        {
            _service = service;
        }

        [ResponseType(typeof(SwaggerApiResult<IList<TermModel>>))]
        public HttpResponseMessage Get()
        {
            // Every request uses the key Term_getAll, and the service call is passed as a lambda
            // to CacheManager.GetOrSet; exceptions are not caught here.
            var result = CacheManager.GetOrSet("Term_getAll", () => _service.Get());
            return Request.CreateResponse(HttpStatusCode.OK, ApiResult<TermModel>.Success(result), Configuration.Formatters.JsonFormatter);
        }
    }
}
