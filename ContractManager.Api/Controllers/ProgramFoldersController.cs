/*
 * Exposes list, single-item, create, update and delete operations for program folders over HTTP,
 * passing each request to the injected IProgramFolderService. Both read actions go through
 * CacheManager: the list is keyed by the raw query string and a single folder by its id, and both
 * keys start with "ProgramFolder_". Every action except the list catches RuleViolation and wraps
 * its UserMessage in a failure result. All responses use status 200 and the JSON formatter, so
 * success or failure is read from the ApiResult payload.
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
    public class ProgramFoldersController : ApiController
    {
        /// <summary>
        /// Set once in the constructor and used by every action.
        /// </summary>
        private readonly IProgramFolderService _service;
        public ProgramFoldersController(IProgramFolderService service)
        {
            _service = service;
        }

        [ResponseType(typeof(SwaggerApiResult<PagedApiResult<ProgramFolderModel>>))]
        public HttpResponseMessage Get([FromUri] Contract.QueryFilters.ProgramFolderQueryFilter filter)
        {
            // The key includes the query string exactly as sent, so reordering parameters creates
            // another entry. The prefix matches the single-item key on the Get(int id) action, so
            // the two kinds of entries share one name space in the cache.
            var result = CacheManager.GetOrSet($"ProgramFolder_{HttpContext.Current.Request.QueryString}", () => _service.Get(filter), 60);
            return Request.CreateResponse(HttpStatusCode.OK, PagedApiResult<ProgramFolderModel>.Success(result), Configuration.Formatters.JsonFormatter);
        }

        [ResponseType(typeof(SwaggerApiResult<ProgramFolderModel>))]
        public HttpResponseMessage Get(int id)
        {
            try
            {
                // Keyed by id alone; the service call sits inside the try, so a RuleViolation
                // raised while filling the cache becomes a failure payload.
                var result = CacheManager.GetOrSet($"ProgramFolder_{id}", () => _service.Get(id), 60);
                return Request.CreateResponse(HttpStatusCode.OK, ApiResult<ProgramFolderModel>.Success(result), Configuration.Formatters.JsonFormatter);
            }
            catch (RuleViolation ex)
            {
                // The failure is still sent as HTTP 200; the client reads the outcome from the
                // payload.
                return Request.CreateResponse(HttpStatusCode.OK, ApiResult<ProgramFolderModel>.Failure(ex.UserMessage as string), Configuration.Formatters.JsonFormatter);
            };
        }

        [ResponseType(typeof(SwaggerApiResult<ProgramFolderModel>))]
        public HttpResponseMessage Post(ProgramFolderModel model)
        {
            try
            {
                var result = _service.Create(model);
                return Request.CreateResponse(HttpStatusCode.OK, ApiResult<ProgramFolderModel>.Success(result), Configuration.Formatters.JsonFormatter);
            }
            catch (RuleViolation ex)
            {
                return Request.CreateResponse(HttpStatusCode.OK, ApiResult<ProgramFolderModel>.Failure(ex.UserMessage as string), Configuration.Formatters.JsonFormatter);
            };
        }
        [HttpPut]
        [ResponseType(typeof(SwaggerApiResult<ProgramFolderModel>))]
        public HttpResponseMessage Put(int id, ProgramFolderModel model)
        {
            try
            {
                var result = _service.Update(id, model);
                return Request.CreateResponse(HttpStatusCode.OK, ApiResult<ProgramFolderModel>.Success(result), Configuration.Formatters.JsonFormatter);
            }
            catch (RuleViolation ex)
            {
                return Request.CreateResponse(HttpStatusCode.OK, ApiResult<ProgramFolderModel>.Failure(ex.UserMessage as string), Configuration.Formatters.JsonFormatter);
            };
        }
        /// <summary>
        /// Deletion is routed as a POST to an explicit delete path rather than as an HTTP DELETE.
        /// </summary>
        [HttpPost]
        [Route("api/programFolders/{id}/delete")]
        [ResponseType(typeof(SwaggerApiResult<Contract.Common.GenericIdModel<int>>))]
        public HttpResponseMessage Delete(int id)
        {
            try
            {
                var result = _service.Delete(id);
                return Request.CreateResponse(HttpStatusCode.OK, ApiResult<Contract.Common.GenericIdModel<int>>.Success(result),
                        Configuration.Formatters.JsonFormatter);
            }
            catch (RuleViolation ex)
            {
                // The failure result is typed the same as the success result, so both delete
                // outcomes share one payload shape.
                return Request.CreateResponse(HttpStatusCode.OK, ApiResult<Contract.Common.GenericIdModel<int>>.Failure(ex.UserMessage as string),
                       Configuration.Formatters.JsonFormatter);
            };
        }
    }
}
