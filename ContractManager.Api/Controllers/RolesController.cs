/*
 * Returns the full role list from IRoleService as a JSON ApiResult, cached under one fixed key.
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
    public class RolesController : ApiController
    {
        private readonly IRoleService _service;

        public RolesController(IRoleService service)
        {
            _service = service;
        }

        [ResponseType(typeof(SwaggerApiResult<IList<RoleModel>>))]
        public HttpResponseMessage Get()
        {
            // Every call uses the key Role_getAll and passes the service call as a lambda to
            // CacheManager.GetOrSet; no exception is caught here, so a failure is not turned into
            // an ApiResult.
            var result = CacheManager.GetOrSet("Role_getAll", () => _service.Get());
            return Request.CreateResponse(HttpStatusCode.OK, ApiResult<RoleModel>.Success(result), Configuration.Formatters.JsonFormatter);
        }
    }
}
