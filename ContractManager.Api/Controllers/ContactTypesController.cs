/*
 * Returns every contact type as a JSON success result to callers that pass the ContractMangerAuth
 * filter, reading through a cache rather than calling the service each time.
 */
using System.Net;
using System.Net.Http;
using System.Web.Http;
using System.Web.Http.Description;
using ContractManager.Api.Common;
using ContractManager.Contract.Models;
using ContractManager.Contract.Services;
using ContractManager.Utilities.Common;
using ContractManager.Services.Common;

namespace ContractManager.Api.Controllers
{
    [ContractMangerAuth]
    public class ContactTypesController : ApiController
    {
        private readonly IContactTypeService _service;

        public ContactTypesController(IContactTypeService service)
        {
            _service = service;
        }

        [ResponseType(typeof(SwaggerApiResult<System.Collections.Generic.IList<ContactTypeModel>>))]
        public System.Net.Http.HttpResponseMessage Get()
        {
            // The service call is passed as a delegate so it can be skipped when a value already
            // sits under this fixed key, which all callers share.
            var data = CacheManager.GetOrSet("ContactType_getAll", () => _service.Get());           
            // Passing the JSON formatter explicitly makes the response JSON whatever the request's
            // Accept header asks for.
            return Request.CreateResponse(HttpStatusCode.OK, ApiResult<ContactTypeModel>.Success(data), Configuration.Formatters.JsonFormatter);
        }
    }
}
