/*
 * Lets clients add and remove program owners through IProgramOwnerService, returning whatever the
 * service gives back as an untyped ApiResult<dynamic> in JSON. Removal is a POST to
 * api/programOwners/{id}/delete rather than an HTTP DELETE. Service rule violations become failure
 * results sent with status 200.
 */
using System.Net;
using System.Net.Http;
using System.Web.Http;
using System.Web.Http.Description;
using ContractManager.Api.Common;
using ContractManager.Contract.Common;
using ContractManager.Contract.Models;
using ContractManager.Contract.Services;
using ContractManager.Services.Common;
using ContractManager.Utilities.Common;
using ContractManager.Utilities.Exceptions;

namespace ContractManager.Api.Controllers
{
    [ContractMangerAuth]
    public class ProgramOwnersController : ApiController
    {
        private readonly IProgramOwnerService _service;

        public ProgramOwnersController(IProgramOwnerService service)
        {
            _service = service;
        }

        // POST api/programOwners
        public HttpResponseMessage Post(ProgramOwnerSummaryModel model)
        {
            try
            {
                var result = _service.Create(model);
                // ApiResult<dynamic> hands the Create result to the formatter without a fixed
                // type, so the response shape follows whatever the service returns.
                return Request.CreateResponse(HttpStatusCode.OK, ApiResult<dynamic>.Success(result), Configuration.Formatters.JsonFormatter);
            }
            catch (RuleViolation ex)
            {
                return Request.CreateResponse(HttpStatusCode.OK, ApiResult<dynamic>.Failure(ex.UserMessage as string), Configuration.Formatters.JsonFormatter);
            }
        }

        /// <summary>
        /// With HttpPost and this explicit route, DELETE requests never reach this action; clients
        /// post to the delete path with the owner id embedded in it.
        /// </summary>
        [HttpPost]
        [Route("api/programOwners/{id}/delete")]
        public HttpResponseMessage Delete(int id)
        {
            try
            {
                var result = _service.Delete(id);
                return Request.CreateResponse(HttpStatusCode.OK, ApiResult<dynamic>.Success(result), Configuration.Formatters.JsonFormatter);
            }
            catch (RuleViolation ex)
            {
                return Request.CreateResponse(HttpStatusCode.OK, ApiResult<dynamic>.Failure(ex.UserMessage as string), Configuration.Formatters.JsonFormatter);
            }
        }
    }
}
