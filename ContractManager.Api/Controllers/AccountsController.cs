/*
 * Exposes login, password reset and logout as POST endpoints that pass the request to the injected
 * user service and wrap its result in an ApiResult envelope. Every handled outcome returns HTTP
 * 200. A RuleViolation thrown by the service becomes a Failure envelope, so callers must read the
 * envelope rather than the status code. Any other exception is not caught by these actions.
 */
using ContractManager.Api.Common;
using ContractManager.Contract.Common;
using ContractManager.Contract.Models;
using ContractManager.Contract.Services;
using ContractManager.Utilities.Common;
using System.Net;
using System.Net.Http;
using System.Web.Http;

namespace ContractManager.Api.Controllers
{
    /// <summary>
    /// Because it sits on the class, this attribute covers all three actions, Login included.
    /// </summary>
    [ContractMangerAuth]
    public class AccountsController : ApiController
    {
        /// <summary>
        /// Supplied through the Web API dependency resolver, whose container maps IUserService to
        /// UserService.
        /// </summary>
        private readonly IUserService _service;

        public AccountsController(IUserService service)
        {
            _service = service;
        }

        /// <summary>
        /// Login into program
        /// </summary>
        [Route("api/Accounts/Login")]
        [HttpPost]
        [System.Web.Http.Description.ResponseType(typeof(SwaggerApiResult<UserSummaryModel>))]
        public HttpResponseMessage Login(UserLoginModel model)
        {
            try
            {
                // The shared JSON formatter is passed explicitly, so the payload uses the
                // camel-case settings made at startup; a property named UserId goes out as userId.
                return Request.CreateResponse(HttpStatusCode.OK,
                    ApiResult<UserSummaryModel>.Success(_service.Login(model)), Configuration.Formatters.JsonFormatter);
            }
            catch (Utilities.Exceptions.RuleViolation e)
            {
                // Rule violations are reported inside the body with status 200, not as an HTTP
                // error status.
                return Request.CreateResponse(HttpStatusCode.OK, ApiResult<UserSummaryModel>.Failure(e),
                    Configuration.Formatters.JsonFormatter);
            }
        }

        /// <summary>
        /// Reset user password
        /// </summary>
        [Route("api/Accounts/ResetPassword")]
        [HttpPost]
        [System.Web.Http.Description.ResponseType(typeof(SwaggerApiResult<UserSummaryModel>))]
        public HttpResponseMessage ResetPassword(PasswordChangeModel model)
        {
            try
            {
                return Request.CreateResponse(HttpStatusCode.OK,
                   ApiResult<UserSummaryModel>.Success(_service.ResetPassword(model)), Configuration.Formatters.JsonFormatter);
            }
            catch (Utilities.Exceptions.RuleViolation e)
            {
                return Request.CreateResponse(HttpStatusCode.OK, ApiResult<UserSummaryModel>.Failure(e),
                    Configuration.Formatters.JsonFormatter);
            }
        }

        /// <summary>
        /// Logout
        /// </summary>
        [Route("api/Accounts/Logout")]
        [HttpPost]
        [System.Web.Http.Description.ResponseType(typeof(SwaggerApiResult<GenericIdModel<int>>))]
        public HttpResponseMessage Logout()
        {
            try
            {
                // Logout receives no body or parameters, so identifying the caller is left
                // entirely to the service; the result is a GenericIdModel of int.
                return Request.CreateResponse(HttpStatusCode.OK,
                   ApiResult<GenericIdModel<int>>.Success(_service.Logout()), Configuration.Formatters.JsonFormatter);
            }
            catch (Utilities.Exceptions.RuleViolation e)
            {
                return Request.CreateResponse(HttpStatusCode.OK, ApiResult<GenericIdModel<int>>.Failure(e),
                    Configuration.Formatters.JsonFormatter);
            }
        }
    }
}
