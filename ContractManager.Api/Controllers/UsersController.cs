/*
 * Exposes user listing, lookup, creation, update and deletion through IUserService, plus the
 * current user from Context. The two reads go through CacheManager, keyed by query string or by
 * id, and the writes call the service directly. Every response is HTTP 200 with an ApiResult or
 * PagedApiResult body. Only the write actions catch RuleViolation, turning its UserMessage into a
 * Failure result, while the reads let every exception propagate.
 */
using System.Net;
using System.Net.Http;
using System.Web;
using System.Web.Http;
using System.Web.Http.Description;
using ContractManager.Api.Common;
using ContractManager.Contract.Common;
using ContractManager.Contract.Models;
using ContractManager.Contract.QueryFilters;
using ContractManager.Contract.Services;
using ContractManager.Entities.Common;
using ContractManager.Services.Common;
using ContractManager.Utilities.Common;
using ContractManager.Utilities.Exceptions;

namespace ContractManager.Api.Controllers
{
    [ContractMangerAuth]
    public class UsersController : ApiController
    {
        private readonly IUserService _service;

        public UsersController(IUserService service)
        {
            _service = service;
        }

        [ResponseType(typeof(SwaggerApiResult<PagedApiResult<UserModel>>))]
        public HttpResponseMessage Get([FromUri] UserQueryFilter filter)
        {
            // The key embeds the raw query string, so two requests share an entry only when their
            // query strings match character for character.
            var result = CacheManager.GetOrSet($"User_getAll_{HttpContext.Current.Request.QueryString}", () =>
            {
                return _service.Get(filter);
            });

            return Request.CreateResponse(HttpStatusCode.OK, PagedApiResult<UserModel>.Success(result),
                Configuration.Formatters.JsonFormatter);
        }

        [ResponseType(typeof(SwaggerApiResult<UserModel>))]
        public HttpResponseMessage Get(int id)
        {
            // One entry per id: id 42 uses the key User_get_42.
            var result = CacheManager.GetOrSet($"User_get_{id}", () => _service.Get(id));
            return Request.CreateResponse(HttpStatusCode.OK, ApiResult<UserModel>.Success(result),
                Configuration.Formatters.JsonFormatter);
        }

        [ResponseType(typeof(SwaggerApiResult<UserSummaryModel>))]
        [HttpGet]
        [Route("api/users/current")]
        public HttpResponseMessage Current()
        {
            // Read straight from Context.Instance, bypassing both the service and the cache; it
            // depends on Context.Instance having been set for this request.
            var result = Context.Instance.CurrentUser;
            return Request.CreateResponse(HttpStatusCode.OK, ApiResult<UserSummaryModel>.Success(result),
                Configuration.Formatters.JsonFormatter);
        }

        [ResponseType(typeof(SwaggerApiResult<UserModel>))]
        public HttpResponseMessage Post(UserModel model)
        {
            try
            {
                // Create is called directly, and a RuleViolation from it is answered with status
                // 200 and a failure body.
                var result = _service.Create(model);
                return Request.CreateResponse(HttpStatusCode.OK, ApiResult<UserModel>.Success(result),
                    Configuration.Formatters.JsonFormatter);
            }
            catch (RuleViolation e)
            {
                return Request.CreateResponse(HttpStatusCode.OK, ApiResult<UserModel>.Failure(e.UserMessage as string),
                    Configuration.Formatters.JsonFormatter);
            }
        }

        [ResponseType(typeof(SwaggerApiResult<UserModel>))]
        [HttpPut]
        public HttpResponseMessage Put(int id, UserModel model)
        {
            try
            {
                // The route or query id and the body model go to Update unchanged.
                var result = _service.Update(id, model);
                return Request.CreateResponse(HttpStatusCode.OK, ApiResult<UserModel>.Success(result),
                    Configuration.Formatters.JsonFormatter);
            }
            catch (RuleViolation e)
            {
                return Request.CreateResponse(HttpStatusCode.OK, ApiResult<UserModel>.Failure(e.UserMessage as string),
                    Configuration.Formatters.JsonFormatter);
            }
        }

        /// <summary>
        /// Deletion is exposed as POST on api/users/{id}/delete, and the result is a GenericIdModel
        /// of int.
        /// </summary>
        [ResponseType(typeof(SwaggerApiResult<GenericIdModel<int>>))]
        [HttpPost]
        [Route("api/users/{id}/delete")]
        public HttpResponseMessage Delete(int id)
        {
            try
            {
                // The service result is passed back directly as the success payload.
                var result = _service.Delete(id);
                return Request.CreateResponse(HttpStatusCode.OK, ApiResult<GenericIdModel<int>>.Success(result),
                    Configuration.Formatters.JsonFormatter);
            }
            catch (RuleViolation e)
            {
                return Request.CreateResponse(HttpStatusCode.OK,
                    ApiResult<GenericIdModel<int>>.Failure(e.UserMessage as string),
                    Configuration.Formatters.JsonFormatter);
            }
        }
    }
}
