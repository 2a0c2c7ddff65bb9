/*
 * Provides the complete list of order types through a parameterless GET. The list is wrapped in an
 * ApiResult success envelope, serialized as JSON, and fetched via CacheManager.GetOrSet under one
 * fixed key.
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
    public class OrderTypesController : ApiController
    {

        private readonly IOrderTypeService _service = null;


        public OrderTypesController(IOrderTypeService service)
        {
            _service = service;
        }

        [ResponseType(typeof(SwaggerApiResult<IList<OrderTypeModel>>))]
        public HttpResponseMessage Get()
        {
            // With the constant key "OrderType_getAll", all requests share one entry. _service.Get
            // executes only when CacheManager calls the supplied lambda.
            return Request.CreateResponse(HttpStatusCode.OK, ApiResult<OrderTypeModel>.Success(CacheManager.GetOrSet("OrderType_getAll", () => { return _service.Get(); }, 60)), Configuration.Formatters.JsonFormatter);
        }
    }
}
