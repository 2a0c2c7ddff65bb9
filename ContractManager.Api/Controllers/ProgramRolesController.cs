/*
 * Returns all program roles as JSON, fetched through CacheManager under the fixed key
 * ProgramRole_getAll so repeated calls share one cached list. There is no try block, so exceptions
 * reach the Web API pipeline instead of a failure ApiResult.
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
    public class ProgramRolesController : ApiController
    {

        #region private members and constructors

        private readonly IProgramRoleService _service;

        public ProgramRolesController(IProgramRoleService service)
        {
            _service = service;
        }
        #endregion

        #region web methods

        [ResponseType(typeof(SwaggerApiResult<IList<ProgramRoleModel>>))]
        public HttpResponseMessage Get()
        {
            var result = CacheManager.GetOrSet("ProgramRole_getAll", ()=>_service.Get());
            return Request.CreateResponse(HttpStatusCode.OK, ApiResult<ProgramRoleModel>.Success(result), Configuration.Formatters.JsonFormatter);
        }
        #endregion
    }
}
