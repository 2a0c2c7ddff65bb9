/*
 * Handles programs over HTTP: a filtered, paged list, a dashboard summary and single-program
 * reads, all served through CacheManager, plus create, update and delete passed straight to
 * IProgramService. The read keys come from the query string, a fixed name or the program id
 * respectively. Every result is written as JSON, and service rule violations return as failure
 * ApiResults with status 200. The list and dashboard reads have no catch, so their exceptions
 * reach the Web API pipeline.
 */
using System.IO;
using System.Web;
using System.Net;
using System.Net.Http;
using System.Web.Http;
using ContractManager.Contract.Common;
using ContractManager.Contract.Services;
using System.Web.Http.Description;
using ContractManager.Utilities.Common;
using ContractManager.Utilities.Exceptions;
using ContractManager.Api.Common;
using ContractManager.Contract.Models;
using ContractManager.Contract.QueryFilters;
using ContractManager.Services.Common;

namespace ContractManager.Api.Controllers
{
    [ContractMangerAuth]
    public class ProgramsController : ApiController
    {
        #region private members and constructors

        private readonly IProgramService _service;

        public ProgramsController(IProgramService service)
        {
            _service = service;
        }

        #endregion

        #region web methods

        // GET api/programs
        [ResponseType(typeof(SwaggerApiResult<PagedApiResult<ProgramModel>>))]
        public HttpResponseMessage Get([FromUri]ProgramQueryFilter filter)
        {
            // The key is Program_getAll_ followed by the encoded query string, so
            // ?page=1&status=open and ?status=open&page=1 land in separate cache entries.
            var result = CacheManager.GetOrSet($"Program_getAll_{HttpContext.Current.Request.QueryString}", ()=>_service.Get(filter));
            return Request.CreateResponse(HttpStatusCode.OK, PagedApiResult<ProgramModel>.Success(result), Configuration.Formatters.JsonFormatter);
        }

        // GET api/programs/dashboard
        [ResponseType(typeof(SwaggerApiResult<ApiResult<DashboardModel>>))]
        [Route("api/programs/dashboard")]
        [HttpGet]
        public HttpResponseMessage Dashboard()
        {
            // One fixed key serves everyone: the dashboard does not vary by caller or filter here,
            // so all users see the same cached summary while the entry lasts.
            var result = CacheManager.GetOrSet("Program_DashBoard", ()=> _service.Dashboard());
            return Request.CreateResponse(HttpStatusCode.OK, ApiResult<DashboardModel>.Success(result), Configuration.Formatters.JsonFormatter);
        }
        
        // GET api/programs/#
        [ResponseType(typeof(SwaggerApiResult<ProgramModel>))]
        public HttpResponseMessage Get(int id)
        {
            try
            {
                // Each program is cached under its id. The service's create, update and delete
                // clear every "Program" key, this one included.
                var model = CacheManager.GetOrSet($"Program_{id}", () => _service.Get(id));
                return Request.CreateResponse(HttpStatusCode.OK, ApiResult<ProgramModel>.Success(model), Configuration.Formatters.JsonFormatter);
            }
            catch (RuleViolation ex)
            {
                // The as string cast gives Failure null when UserMessage holds something other
                // than a string.
                return Request.CreateResponse(HttpStatusCode.OK, ApiResult<ProgramModel>.Failure(ex.UserMessage as string), Configuration.Formatters.JsonFormatter);
            }
        }

        /// POST api/programs
        [ResponseType(typeof(SwaggerApiResult<ProgramModel>))]
        public HttpResponseMessage Post(ProgramModel model)
        {
            try
            {
                // The bound model is not null-checked here, so an empty request body reaches the
                // service as null under Web API's body binding.
                var result = _service.Create(model);
                return Request.CreateResponse(HttpStatusCode.OK, ApiResult<ProgramModel>.Success(result), Configuration.Formatters.JsonFormatter);
            }
            catch (RuleViolation ex)
            {
                return Request.CreateResponse(HttpStatusCode.OK, ApiResult<ProgramModel>.Failure(ex.UserMessage as string), Configuration.Formatters.JsonFormatter);
            }
        }

        /// PUT api/programs
        [ResponseType(typeof(SwaggerApiResult<ProgramModel>))]
        [HttpPut]
        public HttpResponseMessage Put(int id, ProgramModel model, string section)
        {
            try
            {
                // Web API binds id and section from the URI and model from the body, so a call
                // looks like PUT api/programs?id=7&section=... with the program in the body.
                // Section goes to the service unchanged and is not interpreted here.
                var result = _service.Update(id, model, section);
                return Request.CreateResponse(HttpStatusCode.OK, ApiResult<ProgramModel>.Success(result), Configuration.Formatters.JsonFormatter);
            }
            catch (RuleViolation ex)
            {
                return Request.CreateResponse(HttpStatusCode.OK, ApiResult<ProgramModel>.Failure(ex.UserMessage as string), Configuration.Formatters.JsonFormatter);
            }
        }

        // delete
        [ResponseType(typeof(SwaggerApiResult<GenericIdModel<int>>))]
        [HttpPost]
        [Route("api/programs/{id}/delete")]
        public HttpResponseMessage Delete(int id)
        {
            try
            {
                // The service clears the program-list and Program_{id} cache entries.
                var result = _service.Delete(id);
               return Request.CreateResponse(HttpStatusCode.OK, ApiResult<GenericIdModel<int>>.Success(result), Configuration.Formatters.JsonFormatter);
            }
            catch (RuleViolation ex)
            {
                return Request.CreateResponse(HttpStatusCode.OK, ApiResult<GenericIdModel<int>>.Failure(ex.UserMessage as string), Configuration.Formatters.JsonFormatter);
            }
        }
        #endregion
    }
}
