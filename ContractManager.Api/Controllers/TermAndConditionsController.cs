/*
 * Lists, bulk-creates, updates and bulk-deletes terms and conditions through
 * ITermAndConditionService. Only the list read goes through CacheManager, keyed by the raw query
 * string. Every action returns HTTP 200, wrapping results in ApiResult or PagedApiResult. A
 * RuleViolation becomes ApiResult.Failure with the violation's UserMessage, and other exceptions
 * are not caught.
 */
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Web;
using System.Web.Http;
using System.Web.Http.Description;
using ContractManager.Api.Common;
using ContractManager.Contract.Models.Program;
using ContractManager.Contract.QueryFilters;
using ContractManager.Contract.Services.Program;
using ContractManager.Services.Common;
using ContractManager.Utilities.Common;
using ContractManager.Utilities.Exceptions;

namespace ContractManager.Api.Controllers
{
    [ContractMangerAuth]
    public class TermAndConditionsController : ApiController
    {
        private readonly ITermAndConditionService _service;

        public TermAndConditionsController(ITermAndConditionService service)
        {
            _service = service;
        }

        [ResponseType(typeof(PagedApiResult<TermAndConditionModel>))]
        public HttpResponseMessage Get([FromUri]TermAndConditionQueryFilter filter)
        {
            try
            {
                // The key uses the query string as sent, so ?page=2&size=10 and ?size=10&page=2
                // produce two different keys and two cache entries even if they bind to the same
                // filter.
                var result = CacheManager.GetOrSet($"TermAndCondition_getAll_{HttpContext.Current.Request.QueryString}", () =>
                {
                    return _service.Get(filter);
                });
                // Success uses the paged wrapper, but the catch below answers with the plain
                // ApiResult failure shape.
                return Request.CreateResponse(HttpStatusCode.OK, PagedApiResult<TermAndConditionModel>.Success(result), Configuration.Formatters.JsonFormatter);
            }
            catch (RuleViolation e)
            {
                return Request.CreateResponse(HttpStatusCode.OK,
                    ApiResult<TermAndConditionModel>.Failure(e.UserMessage as string),
                    Configuration.Formatters.JsonFormatter);
            }
        }

        [ResponseType(typeof(SwaggerApiResult<TermAndConditionModel>))]
        public HttpResponseMessage Post(IList<TermAndConditionModel> model)
        {
            try
            {
                // The whole posted list goes to the service in one BulkCreate call, and its result
                // is returned as a single success.
                var result = _service.BulkCreate(model);
                return Request.CreateResponse(HttpStatusCode.OK, ApiResult<TermAndConditionModel>.Success(result), Configuration.Formatters.JsonFormatter);
            }
            catch (RuleViolation e)
            {
                return Request.CreateResponse(HttpStatusCode.OK,
                    ApiResult<TermAndConditionModel>.Failure(e.UserMessage as string),
                    Configuration.Formatters.JsonFormatter);
            }
        }

        [ResponseType(typeof(SwaggerApiResult<TermAndConditionModel>))]
        [HttpPut]
        public HttpResponseMessage Put(int id, TermAndConditionModel model)
        {
            try
            {
                // The id comes from the route or query and the model from the body; both go to
                // Update unchanged.
                var result = _service.Update(id, model);
                return Request.CreateResponse(HttpStatusCode.OK,
                    ApiResult<TermAndConditionModel>.Success(result), Configuration.Formatters.JsonFormatter);
            }
            catch (RuleViolation e)
            {
                return Request.CreateResponse(HttpStatusCode.OK,
                    ApiResult<TermAndConditionModel>.Failure(e.UserMessage as string),
                    Configuration.Formatters.JsonFormatter);
            }
        }

        /// <summary>
        /// Deletion uses POST on an explicit bulkDelete route, with the ids to remove sent as a
        /// list in the body.
        /// </summary>
        [ResponseType(typeof(SwaggerApiResult<List<int>>))]
        [HttpPost]
        [Route("api/termAndConditions/bulkDelete")]
        public HttpResponseMessage BulkDelete(List<int> model)
        {
            try
            {
                // The service returns a list of ints, which is sent back as the success payload.
                var result = _service.BulkDelete(model);
                return Request.CreateResponse(HttpStatusCode.OK, ApiResult<List<int>>.Success(result), Configuration.Formatters.JsonFormatter);
            }
            catch (RuleViolation e)
            {
                return Request.CreateResponse(HttpStatusCode.OK,
                    ApiResult<TermAndConditionModel>.Failure(e.UserMessage as string),
                    Configuration.Formatters.JsonFormatter);
            }
        }
    }
}
