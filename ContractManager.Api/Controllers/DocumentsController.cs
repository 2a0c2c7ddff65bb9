/*
 * Lists, uploads and deletes documents by handing request data to IDocumentService and wrapping
 * results in ApiResult or PagedApiResult envelopes sent as JSON. Listings go through CacheManager
 * with a key built from the raw query string, while upload and delete call the service directly. A
 * RuleViolation becomes a Failure envelope with status 200, and other exceptions are not caught
 * here.
 */
using System.Web;
using System.Web.Http;
using System.Net.Http;
using System.Net;
using ContractManager.Contract.QueryFilters;
using ContractManager.Contract.Services;
using ContractManager.Utilities.Exceptions;
using ContractManager.Api.Common;
using ContractManager.Contract.Common;
using ContractManager.Contract.Models;
using ContractManager.Utilities.Common;
using ContractManager.Services.Common;
using System.Web.Http.Description;


namespace ContractManager.Api.Controllers
{

    [ContractMangerAuth]
    public class DocumentsController : ApiController
    {
        private readonly IDocumentService _service = null;

        public DocumentsController(IDocumentService service)
        {
            _service = service;
        }

        [ResponseType(typeof(SwaggerApiResult<PagedApiResult<DocumentModel>>))]
        public HttpResponseMessage Get([FromUri] DocumentQueryFilter filter)
        {
            // The key embeds the raw query text, e.g. ?a=1 gives "Documents_getAll_a=1". The same
            // parameters in a different order produce a different key and a separate entry.
            return Request.CreateResponse(HttpStatusCode.OK, PagedApiResult<DocumentModel>.Success(CacheManager.GetOrSet(string.Format("Documents_getAll_{0}", HttpContext.Current.Request.QueryString), () => { return _service.Get(filter); }, 60)), Configuration.Formatters.JsonFormatter);


        }


        [ResponseType(typeof(SwaggerApiResult<DocumentModel>))]
        [HttpPost]
        [Route("api/programFolders/{folderId}/upload")]
        public HttpResponseMessage Post(int folderId)
        {
            try
            {
                // Only the first uploaded file is used. With no file attached, null is handed to
                // Create.
                var file = HttpContext.Current.Request.Files.Count > 0 ? HttpContext.Current.Request.Files[0] : null;
                return Request.CreateResponse(HttpStatusCode.OK, ApiResult<DocumentModel>.Success(_service.Create(folderId, file)), Configuration.Formatters.JsonFormatter);                
            }
            catch (RuleViolation ex)
            {
                // UserMessage is cast with as, so a message that is not a string reaches Failure
                // as null.
                return Request.CreateResponse(HttpStatusCode.OK, ApiResult<DocumentModel>.Failure(ex.UserMessage as string), Configuration.Formatters.JsonFormatter);                
            }
        }



        [ResponseType(typeof(SwaggerApiResult<GenericIdModel<int>>))]
        [HttpPost]
        [Route("api/documents/{id}/delete")]
        public HttpResponseMessage Delete(int id)
        {
            try
            {
                return Request.CreateResponse(HttpStatusCode.OK, ApiResult<GenericIdModel<int>>.Success(_service.Delete(id)), Configuration.Formatters.JsonFormatter);
            }
            catch (RuleViolation ex) { return Request.CreateResponse(HttpStatusCode.OK, ApiResult<GenericIdModel<int>>.Failure(ex.UserMessage as string), Configuration.Formatters.JsonFormatter); }

        }




    }
}
