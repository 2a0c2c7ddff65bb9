/*
 * Reads and updates the show cause core notice of one program, addressed by programId in the
 * route. Reads go through CacheManager under a per-program key, while updates call the service
 * directly. Both endpoints answer HTTP 200 and signal a RuleViolation through ApiResult.Failure
 * instead of an error status.
 */
using System.Net;
using System.Net.Http;
using System.Web.Http;
using System.Web.Http.Description;
using ContractManager.Api.Common;
using ContractManager.Contract.Models.Program;
using ContractManager.Contract.Services.Program;
using ContractManager.Services.Common;
using ContractManager.Utilities.Common;
using ContractManager.Utilities.Exceptions;

namespace ContractManager.Api.Controllers
{
    [ContractMangerAuth]
    public class ShowCauseCoreNoticesController : ApiController
    {
        private readonly IShowCauseCoreNoticeService _service;

        public ShowCauseCoreNoticesController(IShowCauseCoreNoticeService service)
        {
            _service = service;
        }

        [ResponseType(typeof(SwaggerApiResult<ShowCauseCoreNoticeModel>))]
        [Route("api/ShowCauseCoreNotices/{programId}")]
        public HttpResponseMessage Get(int programId)
        {
            try
            {
                // The key embeds the id, so programId 7 gives Program_ShowCause_getAll_7 and each
                // program has its own cache entry.
                var result = CacheManager.GetOrSet($"Program_ShowCause_getAll_{programId}", () => _service.Get(programId));
                return Request.CreateResponse(HttpStatusCode.OK,
                    ApiResult<ShowCauseCoreNoticeModel>.Success(result), Configuration.Formatters.JsonFormatter);
            }
            catch (RuleViolation e)
            {
                // A rule violation still returns 200; UserMessage cast with as string becomes null
                // if it is not a string.
                return Request.CreateResponse(HttpStatusCode.OK,
                    ApiResult<ShowCauseCoreNoticeModel>.Failure(e.UserMessage as string),
                    Configuration.Formatters.JsonFormatter);
            }
        }


        [ResponseType(typeof(SwaggerApiResult<ShowCauseCoreNoticeModel>))]
        [HttpPut]
        [Route("api/ShowCauseCoreNotices/{programId}")]
        public HttpResponseMessage Put(int programId, ShowCauseCoreNoticeModel model)
        {
            try
            {
                // The update result is returned as is, without passing through CacheManager.
                var result = _service.Update(programId, model);
                return Request.CreateResponse(HttpStatusCode.OK,
                    ApiResult<ShowCauseCoreNoticeModel>.Success(result), Configuration.Formatters.JsonFormatter);
            }
            catch (RuleViolation e)
            {
                return Request.CreateResponse(HttpStatusCode.OK,
                    ApiResult<ShowCauseCoreNoticeModel>.Failure(e.UserMessage as string),
                    Configuration.Formatters.JsonFormatter);
            }
        }
    }
}
