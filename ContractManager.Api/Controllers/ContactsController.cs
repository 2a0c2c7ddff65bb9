/*
 * Handles contacts with uncached CRUD actions: GET binds a ContactQueryFilter from the URI and
 * returns a paged envelope, POST creates, PUT updates by id, and a POST to the delete route
 * removes. Each write passes straight to IContactService. It turns a RuleViolation into a failure
 * envelope carrying its UserMessage, still with status 200, so callers must read the envelope
 * rather than the status code.
 */
using System.Net;
using System.Net.Http;
using System.Web.Http;
using System.Web.Http.Description;
using ContractManager.Api.Common;
using ContractManager.Contract.Common;
using ContractManager.Contract.Models;
using ContractManager.Contract.QueryFilters;
using ContractManager.Contract.Services;
using ContractManager.Utilities.Common;
using ContractManager.Utilities.Exceptions;

namespace ContractManager.Api.Controllers
{
    [ContractMangerAuth]
    public class ContactsController : ApiController
    {
        private readonly IContactService _service;

        public ContactsController(IContactService service)
        {
            _service = service;
        }

        [ResponseType(typeof(SwaggerApiResult<PagedApiResult<ContactModel>>))]
        public HttpResponseMessage Get([FromUri] ContactQueryFilter filter)
        {

            // Unlike the lookup controllers, this list is not cached. There is no try block, so a
            // RuleViolation from the filtered query is not turned into a failure envelope.
            var result = _service.Get(filter);
            return Request.CreateResponse(HttpStatusCode.OK, PagedApiResult<ContactModel>.Success(result), Configuration.Formatters.JsonFormatter);
        }

        [ResponseType(typeof(SwaggerApiResult<ContactModel>))]
        public HttpResponseMessage Post(ContactModel model)
        {
            {
                try
                {
                    var result = _service.Create(model);
                    return Request.CreateResponse(HttpStatusCode.OK, ApiResult<ContactModel>.Success(result), Configuration.Formatters.JsonFormatter);
                }
                catch (RuleViolation ex)
                {

                    // The as-cast gives null when UserMessage is not a string, so the failure then
                    // carries no message.
                    return Request.CreateResponse(HttpStatusCode.OK, ApiResult<ContactModel>.Failure(ex.UserMessage as string), Configuration.Formatters.JsonFormatter);
                }
            }
        }

        [ResponseType(typeof(SwaggerApiResult<ContactModel>))]
        [HttpPut]
        public HttpResponseMessage Put(int id, ContactModel model)
        {
            try
            {
                var result = _service.Update(id, model);
                return Request.CreateResponse(HttpStatusCode.OK, ApiResult<ContactModel>.Success(result), Configuration.Formatters.JsonFormatter);
            }
            catch (RuleViolation ex)
            {
                return Request.CreateResponse(HttpStatusCode.OK, ApiResult<ContactModel>.Failure(ex.UserMessage as string), Configuration.Formatters.JsonFormatter);
            }
        }

        /// <summary>
        /// Deletion is a POST to api/contacts/{id}/delete rather than an HTTP DELETE. On success
        /// the envelope holds the id model the service returns.
        /// </summary>
        [ResponseType(typeof(SwaggerApiResult<GenericIdModel<int>>))]
        [HttpPost]
        [Route("api/contacts/{id}/delete")]
        public HttpResponseMessage Delete(int id)
        {
            try
            {
                var result = _service.Delete(id);
                return Request.CreateResponse(HttpStatusCode.OK, ApiResult<GenericIdModel<int>>.Success(result), Configuration.Formatters.JsonFormatter);
            }
            catch (RuleViolation ex)
            {
                return Request.CreateResponse(HttpStatusCode.OK, ApiResult<GenericIdModel<int>>.Failure(ex.UserMessage as string), Configuration.Formatters.JsonFormatter);
            }
        }
    }
}
