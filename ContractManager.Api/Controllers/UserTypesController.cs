/*
 * Returns all user types from IUserTypeService as a JSON ApiResult, cached under one fixed key.
 */
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Web.Http;
using System.Web.Http.Description;
using ContractManager.Api.Common;
using ContractManager.Contract.Models;
using ContractManager.Contract.Services;
using ContractManager.Services.Common;
using ContractManager.Utilities.Common;

namespace ContractManager.Api.Controllers
{
    [ContractMangerAuth]
    public class UserTypesController : ApiController
    {
        private readonly IUserTypeService _service;

        public UserTypesController(IUserTypeService service)
        {
            _service = service;
        }

        [ResponseType(typeof(SwaggerApiResult<IList<UserTypeModel>>))]
        public HttpResponseMessage Get()
        {
            // The key UserType_getAll is shared by all callers, and the service call is passed as
            // a lambda to CacheManager.GetOrSet; exceptions are not caught here.
            var result = CacheManager.GetOrSet("UserType_getAll", () => _service.Get());
            return Request.CreateResponse(HttpStatusCode.OK, ApiResult<UserTypeModel>.Success(result), Configuration.Formatters.JsonFormatter);
        }
    }
}
