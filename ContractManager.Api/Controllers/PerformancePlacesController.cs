/*
 * Exposes list, create, update and delete operations for performance places over HTTP, forwarding
 * each request to the injected IPerformancePlaceService. List results are cached under a key built
 * from the raw query string. The write actions catch RuleViolation and turn its UserMessage into a
 * failure result. Every response, success or rule failure, is sent with status 200 and serialized
 * through the JSON formatter, so clients tell the two apart by the ApiResult payload and not by
 * the status code.
 */
using System.Net;
using System.Web.Http;
using System.Web.Http.Description;
using ContractManager.Api.Common;
using ContractManager.Contract.Services;
using ContractManager.Utilities.Common;
using System.Net.Http;
using ContractManager.Contract.Models;
using System.Web;
using System.Security.Policy;
using ContractManager.Services.Common;
using ContractManager.Utilities.Exceptions;

namespace ContractManager.Api.Controllers
{
    [ContractMangerAuth]
    public class PerformancePlacesController : ApiController
    {
        /// <summary>
        /// The only state the controller holds; the service is supplied through the constructor.
        /// </summary>
        private readonly IPerformancePlaceService _service;
        public PerformancePlacesController(IPerformancePlaceService service)
        {
            _service = service;
        }

        [ResponseType(typeof(SwaggerApiResult<PagedApiResult<PerformancePlaceModel>>))]
        public HttpResponseMessage Get([FromUri] Contract.QueryFilters.PerformanacePlaceQueryFilter filter)
        {
            // The key uses the query string text as sent, not the bound filter, so the same filter
            // written with parameters in a different order produces a separate cache entry; the
            // lambda that calls the service is handed to CacheManager along with the value 60.
            var result = CacheManager.GetOrSet($"PerformancePlace_getAll_{HttpContext.Current.Request.QueryString}", () => _service.Get(filter), 60);
            return Request.CreateResponse(HttpStatusCode.OK, PagedApiResult<PerformancePlaceModel>.Success(result), Configuration.Formatters.JsonFormatter);
        }

        [ResponseType(typeof(SwaggerApiResult<PerformancePlaceModel>))]
        public HttpResponseMessage Post(PerformancePlaceModel model)
        {
            // Only RuleViolation is caught here; any other exception from the service leaves the
            // action unhandled.
            try
            {
                var result = _service.Create(model);
                return Request.CreateResponse(HttpStatusCode.OK, ApiResult<PerformancePlaceModel>.Success(result), Configuration.Formatters.JsonFormatter);
            }
            catch (RuleViolation ex)
            {
                // A rule failure still returns HTTP 200, and the message is carried in the failure
                // payload.
                return Request.CreateResponse(HttpStatusCode.OK, ApiResult<ProgramModel>.Failure(ex.UserMessage as string), Configuration.Formatters.JsonFormatter);
            };
        }
        [HttpPut]
        [ResponseType(typeof(SwaggerApiResult<PerformancePlaceModel>))]
        public HttpResponseMessage Put(int id, PerformancePlaceModel model)
        {
            try
            {
                var result = _service.Update(id, model);
                return Request.CreateResponse(HttpStatusCode.OK, ApiResult<PerformancePlaceModel>.Success(result), Configuration.Formatters.JsonFormatter);
            }
            catch (RuleViolation ex)
            {
                return Request.CreateResponse(HttpStatusCode.OK, ApiResult<ProgramModel>.Failure(ex.UserMessage as string), Configuration.Formatters.JsonFormatter);
            };
        }
        /// <summary>
        /// Delete is reached as a POST to this explicit route rather than as an HTTP DELETE, and it
        /// returns the id model that the service produces.
        /// </summary>
        [HttpPost]
        [Route("api/performancePlaces/{id}/delete")]
        [ResponseType(typeof(SwaggerApiResult<Contract.Common.GenericIdModel<int>>))]
        public HttpResponseMessage Delete(int id)
        {
            try
            {
                var result = _service.Delete(id);
                return Request.CreateResponse(HttpStatusCode.OK, ApiResult<Contract.Common.GenericIdModel<int>>.Success(result), Configuration.Formatters.JsonFormatter);
            }
            catch (RuleViolation ex)
            {
                return Request.CreateResponse(HttpStatusCode.OK, ApiResult<ProgramModel>.Failure(ex.UserMessage as string), Configuration.Formatters.JsonFormatter);
            };
        }
    }
}
