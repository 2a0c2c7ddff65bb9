/*
 * Manages contract modifications. The two GETs read through CacheManager.GetOrSet, without the
 * extra argument the lookup controllers pass, and are keyed by query string for lists and by id
 * for single items. POST, PUT and the delete route call IContractModService directly. Every
 * action, reads included, catches RuleViolation and answers with a failure envelope at status 200
 * instead of an error status, while any other exception propagates.
 */
using System.Net;
using System.Net.Http;
using System.Web;
using System.Web.Http;
using System.Web.Http.Description;
using ContractManager.Api.Common;
using ContractManager.Contract.Common;
using ContractManager.Contract.Models.Program;
using ContractManager.Contract.QueryFilters;
using ContractManager.Contract.Services.Program;
using ContractManager.Services.Common;
using ContractManager.Utilities.Common;
using ContractManager.Utilities.Exceptions;

namespace ContractManager.Api.Controllers
{
    [ContractMangerAuth]
    public class ContractModsController : ApiController
    {
        /// <summary>
        /// This service is shared by all five actions. The controller holds no other state and
        /// keeps no cache of its own beyond CacheManager.
        /// </summary>
        private readonly IContractModService _service;

        public ContractModsController(IContractModService service)
        {
            _service = service;
        }

        [ResponseType(typeof(PagedApiResult<ContractModModel>))]
        public HttpResponseMessage Get([FromUri]ContractModQueryFilter filter)
        {
            try
            {
                // The key appends the current request's raw query string. Requests that differ in
                // any parameter, or only in parameter order, therefore get separate entries even
                // when the bound filter is the same.
                var result = CacheManager.GetOrSet(string.Format("ContractMod_All{0}", HttpContext.Current.Request.QueryString), () =>
                {
                    return _service.Get(filter);
                });
                return Request.CreateResponse(HttpStatusCode.OK, PagedApiResult<ContractModModel>.Success(result), Configuration.Formatters.JsonFormatter);
            }
            catch (RuleViolation ex)
            {
                // The failure here is an ApiResult, not a PagedApiResult, so its shape differs
                // from the success response.
                return Request.CreateResponse(HttpStatusCode.OK, ApiResult<ContractModModel>.Failure(ex.UserMessage as string), Configuration.Formatters.JsonFormatter);
            }
        }

        [ResponseType(typeof(SwaggerApiResult<ContractModModel>))]
        public HttpResponseMessage Get(int id)
        {
            // The try wraps the cache call, so a RuleViolation raised while loading the item
            // becomes a failure envelope.
            try
            {
                // There is one entry per id: for example, id 42 gives the key ContractMod_42.
                var result = CacheManager.GetOrSet(string.Format("ContractMod_{0}", id), () =>
                {
                    return _service.Get(id);
                });
                return Request.CreateResponse(HttpStatusCode.OK, ApiResult<ContractModModel>.Success(result), Configuration.Formatters.JsonFormatter);
            }
            catch (RuleViolation ex)
            {
                return Request.CreateResponse(HttpStatusCode.OK, ApiResult<ContractModModel>.Failure(ex.UserMessage as string), Configuration.Formatters.JsonFormatter);
            }
        }

        /// <summary>
        /// Creates a contract modification. The service clears the ContractMod cache entries.
        /// </summary>
        [ResponseType(typeof(SwaggerApiResult<ContractModModel>))]
        public HttpResponseMessage Post(ContractModModel model)
        {
            {
                try
                {
                    // Writes are not cached: the model goes to the service, and its return value
                    // is the one sent back.
                    var result = _service.Create(model);
                    return Request.CreateResponse(HttpStatusCode.OK, ApiResult<ContractModModel>.Success(result), Configuration.Formatters.JsonFormatter);
                }
                catch (RuleViolation ex)
                {
                    return Request.CreateResponse(HttpStatusCode.OK, ApiResult<ContractModModel>.Failure(ex.UserMessage as string), Configuration.Formatters.JsonFormatter);
                }
            }
        }

        /// <summary>
        /// Updates by id; the service clears the ContractMod cache entries. A RuleViolation
        /// becomes a failure with HTTP 200.
        /// </summary>
        [ResponseType(typeof(SwaggerApiResult<ContractModModel>))]
        [HttpPut]
        public HttpResponseMessage Put(int id, ContractModModel model)
        {
            try
            {
                var result = _service.Update(id, model);
                return Request.CreateResponse(HttpStatusCode.OK, ApiResult<ContractModModel>.Success(result), Configuration.Formatters.JsonFormatter);
            }
            catch (RuleViolation ex)
            {
                return Request.CreateResponse(HttpStatusCode.OK, ApiResult<ContractModModel>.Failure(ex.UserMessage as string), Configuration.Formatters.JsonFormatter);
            }
        }

        /// <summary>
        /// Like contacts, deletion is a POST to api/contractMods/{id}/delete, so an HTTP DELETE to
        /// this path does not reach this action.
        /// </summary>
        [ResponseType(typeof(SwaggerApiResult<GenericIdModel<int>>))]
        [HttpPost]
        [Route("api/contractMods/{id}/delete")]
        public HttpResponseMessage Delete(int id)
        {
            try
            {
                // The envelope carries the id model the service returns. The service clears the
                // ContractMod cache entries.
                var result = _service.Delete(id);
                return Request.CreateResponse(HttpStatusCode.OK, ApiResult<GenericIdModel<int>>.Success(result), Configuration.Formatters.JsonFormatter);
            }
            catch (RuleViolation ex)
            {
                return Request.CreateResponse(HttpStatusCode.OK, ApiResult<ContractModModel>.Failure(ex.UserMessage as string), Configuration.Formatters.JsonFormatter);
            }
        }
    }
}
