/*
 * Exposes create, read, update and delete for order modifications over IOrderModificationService,
 * wrapping each result in an ApiResult or PagedApiResult envelope serialized as JSON. Reads by id
 * and filtered listings go through CacheManager.GetOrSet, while create, update and delete call the
 * service directly. Every action except the listing catches RuleViolation and answers with status
 * 200 and a Failure envelope, so clients must inspect the envelope rather than the HTTP status.
 */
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
    public class OrderModificationsController : ApiController
    {
        private readonly IOrderModificationService _service = null;

        public OrderModificationsController(IOrderModificationService service)
        {
            _service = service;
        }

        [ResponseType(typeof(SwaggerApiResult<OrderModificationModel>))]
        public HttpResponseMessage Get(int id)
        {
            try
            {
                // The cache is keyed per id, e.g. id 7 gives "OrderModification_7". A
                // RuleViolation escaping GetOrSet is caught below.
                return Request.CreateResponse(HttpStatusCode.OK, ApiResult<OrderModificationModel>.Success(CacheManager.GetOrSet(string.Format("OrderModification_{0}", id), () => { return _service.Get(id); }, 60)), Configuration.Formatters.JsonFormatter);
            }
            catch (RuleViolation ex)
            {
                return Request.CreateResponse(HttpStatusCode.OK, ApiResult<OrderModificationModel>.Failure(ex.UserMessage as string), Configuration.Formatters.JsonFormatter);
            }
        }


        [ResponseType(typeof(PagedApiResult<OrderModificationModel>))]
        public HttpResponseMessage Get([FromUri] OrderModificationQueryFilter filter)
        {
            // The key is "OrderModification_getAll_" plus the raw query string, so the bound
            // filter object itself plays no part in it. Requests with identical query text share
            // an entry, and this action has no RuleViolation handler.
            return Request.CreateResponse(HttpStatusCode.OK, PagedApiResult<OrderModificationModel>.Success(CacheManager.GetOrSet(string.Format("OrderModification_getAll_{0}", HttpContext.Current.Request.QueryString), () => { return _service.Get(filter); }, 60)), Configuration.Formatters.JsonFormatter);


        }


        [ResponseType(typeof(SwaggerApiResult<OrderModificationModel>))]
        public HttpResponseMessage Post(OrderModificationModel model)
        {
            try
            {
                // The model is bound from the request body, and the model returned by Create is
                // what gets sent back.
                return Request.CreateResponse(HttpStatusCode.OK, ApiResult<OrderModificationModel>.Success(_service.Create(model)), Configuration.Formatters.JsonFormatter);
            }
            catch (RuleViolation ex)
            {
                return Request.CreateResponse(HttpStatusCode.OK, ApiResult<OrderModificationModel>.Failure(ex.UserMessage as string), Configuration.Formatters.JsonFormatter);
            }
        }



        [ResponseType(typeof(SwaggerApiResult<OrderModificationModel>))]
        public HttpResponseMessage Put(int id, OrderModificationModel model, string section)
        {
            try
            {
                // section is a simple-type parameter, so Web API binds it from the URI. It is
                // passed unchanged to Update together with id and the body model.
                return Request.CreateResponse(HttpStatusCode.OK, ApiResult<OrderModificationModel>.Success(_service.Update(id, model, section)), Configuration.Formatters.JsonFormatter);
            }
            catch (RuleViolation ex)
            {
                return Request.CreateResponse(HttpStatusCode.OK, ApiResult<OrderModificationModel>.Failure(ex.UserMessage as string), Configuration.Formatters.JsonFormatter);
            }


        }


        [ResponseType(typeof(SwaggerApiResult<GenericIdModel<int>>))]
        [HttpPost]
        [Route("api/orderModifications/{id}/delete")]
        public HttpResponseMessage Delete(int id)
        {
            try
            {
                // Deletion is reached by a POST to api/orderModifications/{id}/delete rather than
                // an HTTP DELETE. The GenericIdModel<int> from the service becomes the success
                // payload.
                return Request.CreateResponse(HttpStatusCode.OK, ApiResult<GenericIdModel<int>>.Success(_service.Delete(id)), Configuration.Formatters.JsonFormatter);
            }
            catch (RuleViolation ex) { return Request.CreateResponse(HttpStatusCode.OK, ApiResult<GenericIdModel<int>>.Failure(ex.UserMessage as string), Configuration.Formatters.JsonFormatter); }

        }

    }
}
