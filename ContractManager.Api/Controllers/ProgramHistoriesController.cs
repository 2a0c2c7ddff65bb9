/*
 * Exposes program history entries over HTTP: a paged list read through CacheManager, plus create
 * and update that pass the model straight to IProgramHistoryService. Each action wraps the service
 * result in an ApiResult or PagedApiResult and writes it with the JSON formatter, so callers get
 * JSON whatever format they request. Rule violations raised by the service come back as failure
 * results with status 200. Clients must therefore read the result body, not the HTTP status, to
 * tell success from failure.
 */
using System.IO;
using System.Web;
using System.Net;
using System.Net.Http;
using System.Web.Http;
using ContractManager.Contract.Common;
using System.Web.Http.Description;
using ContractManager.Utilities.Common;
using ContractManager.Api.Common;
using ContractManager.Contract.Models;
using ContractManager.Contract.QueryFilters;
using ContractManager.Services.Common;
using ContractManager.Contract.Models.Program;
using ContractManager.Contract.Services.Program;

namespace ContractManager.Api.Controllers
{
    /// <summary>
    /// Applied at class level, ContractMangerAuth covers all three actions below.
    /// </summary>
    [ContractMangerAuth]
    public class ProgramHistoriesController : ApiController
    {
        #region private members and constructors

        /// <summary>
        /// Set once in the constructor and readonly after that, so every action on a controller
        /// instance uses the same service.
        /// </summary>
        private readonly IProgramHistoryService _service;

        public ProgramHistoriesController(IProgramHistoryService service)
        {
            _service = service;
        }

        #endregion

        #region web methods

        // GET api/programHistories
        [ResponseType(typeof(SwaggerApiResult<PagedApiResult<ProgramHistoryModel>>))]
        public HttpResponseMessage Get([FromUri]ProgramHistoryQueryFilter filter)
        {
            try
            {
                // The cache key carries the encoded query string, so identical queries share one
                // entry while any change in values, parameter order or encoding makes a new one.
                // For example, ?page=2&size=10 gives the key ProgramHistory_getAll_page=2&size=10.
                // The lambda defers _service.Get so the service is reached through the cache
                // rather than called directly.
                var result = CacheManager.GetOrSet($"ProgramHistory_getAll_{HttpContext.Current.Request.QueryString}", ()=>_service.Get(filter));
                return Request.CreateResponse(HttpStatusCode.OK, PagedApiResult<ProgramHistoryModel>.Success(result), Configuration.Formatters.JsonFormatter);
            }
            catch (Utilities.Exceptions.RuleViolation ex)
            {
                // The failure payload carries only the user-facing message; the as string cast
                // hands Failure null when UserMessage is not a string.
                return Request.CreateResponse(HttpStatusCode.OK, ApiResult<ProgramHistoryModel>.Failure(ex.UserMessage as string), Configuration.Formatters.JsonFormatter);
            }
        }
        
        /// POST api/programHistories
        [ResponseType(typeof(SwaggerApiResult<ProgramHistoryModel>))]
        public HttpResponseMessage Post(ProgramHistoryModel model)
        {
            try
            {
                // The service clears the cached history lists after creating the entry.
                var result = _service.Create(model);
                return Request.CreateResponse(HttpStatusCode.OK, ApiResult<ProgramHistoryModel>.Success(result), Configuration.Formatters.JsonFormatter);
            }
            catch (Utilities.Exceptions.RuleViolation ex)
            {
                return Request.CreateResponse(HttpStatusCode.OK, ApiResult<ProgramHistoryModel>.Failure(ex.UserMessage as string), Configuration.Formatters.JsonFormatter);
            }
        }

        /// PUT api/programHistories
        [ResponseType(typeof(SwaggerApiResult<ProgramHistoryModel>))]
        [HttpPut]
        public HttpResponseMessage Put(int id, ProgramHistoryModel model)
        {
            try
            {
                // Under Web API's default binding, id comes from the URI and model from the body;
                // nothing here checks that they agree, and both go to the service as received.
                var result = _service.Update(id,model);
                return Request.CreateResponse(HttpStatusCode.OK, ApiResult<ProgramHistoryModel>.Success(result), Configuration.Formatters.JsonFormatter);
            }
            catch (Utilities.Exceptions.RuleViolation ex)
            {
                return Request.CreateResponse(HttpStatusCode.OK, ApiResult<ProgramHistoryModel>.Failure(ex.UserMessage as string), Configuration.Formatters.JsonFormatter);
            }
        }
        #endregion
    }
}
