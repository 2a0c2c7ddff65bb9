/*
 * Handles listing, reading, creating, updating and deleting orders by delegating to IOrderService
 * and returning JSON ApiResult or PagedApiResult envelopes. The filtered list and single-order
 * reads are cached through CacheManager.GetOrSet under keys built from the query string or the id,
 * while writes go straight to the service. A RuleViolation from any action except the list becomes
 * a Failure envelope with status 200.
 */
using System.Collections.Generic;
using System.Web;
using System.Web.Http;
using System.Net.Http;
using System.Net;
using ContractManager.Contract.QueryFilters;
using ContractManager.Contract.Services;
using ContractManager.Utilities.Exceptions;
using ContractManager.Api.Common;
using ContractManager.Contract.Common;
using ContractManager.Contract.Models;
using ContractManager.Utilities.Common;
using ContractManager.Services.Common;
using System.Web.Http.Description;

namespace ContractManager.Api.Controllers
{

    [ContractMangerAuth]
    public class OrdersController : ApiController
    {
        private readonly IOrderService _service = null;

        public OrdersController(IOrderService service)
        {
            _service = service;
        }

        [ResponseType(typeof(SwaggerApiResult<IList<OrderModel>>))]
        public HttpResponseMessage Get([FromUri] OrderQueryFilter filter)
        {
            // The filter is bound from the URI, but the key uses the raw query text, e.g. ?a=1
            // yields "Order_getAll_a=1". The list has no RuleViolation handler, so such errors
            // propagate.
            return Request.CreateResponse(HttpStatusCode.OK, PagedApiResult<OrderModel>.Success(CacheManager.GetOrSet(string.Format("Order_getAll_{0}", HttpContext.Current.Request.QueryString), () => { return _service.Get(filter); }, 60)), Configuration.Formatters.JsonFormatter);
        }



        [ResponseType(typeof(SwaggerApiResult<OrderModel>))]
        public HttpResponseMessage Get(int id)
        {
            try
            {
                // Id 42 maps to the key "Order_42", giving one entry per order that all callers
                // share.
                return Request.CreateResponse(HttpStatusCode.OK, ApiResult<OrderModel>.Success(CacheManager.GetOrSet(string.Format("Order_{0}", id), () => { return _service.Get(id); }, 60)), Configuration.Formatters.JsonFormatter);
            }
            catch (RuleViolation ex)
            {
                return Request.CreateResponse(HttpStatusCode.OK, ApiResult<OrderModel>.Failure(ex.UserMessage as string), Configuration.Formatters.JsonFormatter);
            }
        }


        [ResponseType(typeof(SwaggerApiResult<OrderModel>))]
        public HttpResponseMessage Post(OrderModel model)
        {
            try
            {
                // Returns whatever model Create hands back, not the posted instance.
                return Request.CreateResponse(HttpStatusCode.OK, ApiResult<OrderModel>.Success(_service.Create(model)), Configuration.Formatters.JsonFormatter);
            }
            catch (RuleViolation ex)
            {
                return Request.CreateResponse(HttpStatusCode.OK, ApiResult<OrderModel>.Failure(ex.UserMessage as string), Configuration.Formatters.JsonFormatter);
            }
        }



        [ResponseType(typeof(SwaggerApiResult<OrderModel>))]
        [HttpPut]
        public HttpResponseMessage Put(int id, OrderModel model, string section)
        {
            try
            {
                // HttpPut is explicit here. section comes from the URI as a simple-type parameter
                // and is passed to Update with id and the body model.
                return Request.CreateResponse(HttpStatusCode.OK, ApiResult<OrderModel>.Success(_service.Update(id, model, section)), Configuration.Formatters.JsonFormatter);
            }
            catch (RuleViolation ex)
            {
                return Request.CreateResponse(HttpStatusCode.OK, ApiResult<OrderModel>.Failure(ex.UserMessage as string), Configuration.Formatters.JsonFormatter);
            }


        }



        /// <summary>
        /// Exposed as a POST on api/orders/{id}/delete. The Failure branch passes UserMessage
        /// through an as-string cast, so a message that is not a string arrives as null.
        /// </summary>
        [ResponseType(typeof(SwaggerApiResult<GenericIdModel<int>>))]
        [HttpPost]
        [Route("api/orders/{id}/delete")]
        public HttpResponseMessage Delete(int id)
        {
            try
            {
                return Request.CreateResponse(HttpStatusCode.OK, ApiResult<GenericIdModel<int>>.Success(_service.Delete(id)), Configuration.Formatters.JsonFormatter);
            }
            catch (RuleViolation ex) { return Request.CreateResponse(HttpStatusCode.OK, ApiResult<GenericIdModel<int>>.Failure(ex.UserMessage as string), Configuration.Formatters.JsonFormatter); }

        }




    }
}
