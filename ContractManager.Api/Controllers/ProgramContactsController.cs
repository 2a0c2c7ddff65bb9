/*
 * Exposes five GET endpoints under api/programContacts, each returning an id-and-name list from
 * the injected search service. Every action follows the same path. The filter is bound from the
 * URI, and a cache key is built from a per-list prefix plus the raw request query string. The
 * service call is handed to CacheManager.GetOrSet as a delegate, and the result is wrapped as a
 * successful PagedApiResult written as JSON. The actions share no state beyond the injected
 * service and the cache.
 */
using System.Collections.Generic;
using System.Net;
using System.Web.Http;
using System.Web.Http.Description;
using ContractManager.Api.Common;
using ContractManager.Contract.Common;
using ContractManager.Contract.QueryFilters;
using ContractManager.Contract.Services;
using ContractManager.Services.Common;
using ContractManager.Utilities.Common;
using System.Net.Http;
using System.Web;

namespace ContractManager.Api.Controllers
{
    /// <summary>
    /// Read-only lookup lists for contact pickers. Each list is cached for 2 (cache units) under
    /// its own key and the query string, so each name filter gets its own entry.
    /// </summary>
    [ContractMangerAuth]
    public class ProgramContactsController : ApiController
    {
        /// <summary>
        /// Supplied through the constructor. Each action calls one of its list methods, and only
        /// from inside the delegate given to the cache.
        /// </summary>
        private readonly IProgramContactsSearchService _service;
        public ProgramContactsController(IProgramContactsSearchService service)
        {
            _service = service;
        }

        [Route("api/programContacts/primeContractors")]
        [HttpGet]
        [ResponseType(typeof(SwaggerApiResult<IList<GenericIdAndNameModel<int>>>))]
        public HttpResponseMessage PrimeContractors([FromUri]GenericNameQueryFilter filter)
        {
            // The key is built from the raw query string, not from the bound filter. So ?a=1&b=2
            // and ?b=2&a=1 produce two separate cache entries even though the filter binds the
            // same way. The prefix stops the five lists from sharing an entry when they get the
            // same query string.
            var result = CacheManager.GetOrSet($"ProgramContact_PrimeContractor_{HttpContext.Current.Request.QueryString}", () => _service.PrimeContractors(filter), 2);
            // Passing the JSON formatter explicitly makes the body JSON whatever the client's
            // Accept header asks for.
            return Request.CreateResponse(HttpStatusCode.OK, PagedApiResult<GenericIdAndNameModel<int>>.Success(result), Configuration.Formatters.JsonFormatter);
        }

        [Route("api/programContacts/awardingOffices")]
        [HttpGet]
        [ResponseType(typeof(SwaggerApiResult<IList<GenericIdAndNameModel<int>>>))]
        public HttpResponseMessage AwardingOffices([FromUri]GenericNameQueryFilter filter)
        {
            // Same pattern as PrimeContractors. Only the distinct prefix keeps this list's entries
            // apart, so a copied action needs its own prefix.
            var result = CacheManager.GetOrSet($"ProgramContact_AwardingOffices_{HttpContext.Current.Request.QueryString}", () => _service.AwardingOffices(filter), 2);
            return Request.CreateResponse(HttpStatusCode.OK, PagedApiResult<GenericIdAndNameModel<int>>.Success(result), Configuration.Formatters.JsonFormatter);
        }

        [Route("api/programContacts/awardingAgencies")]
        [HttpGet]
        [ResponseType(typeof(SwaggerApiResult<IList<GenericIdAndNameModel<int>>>))]
        public HttpResponseMessage AwardingAgencies([FromUri]GenericNameQueryFilter filter)
        {
            // The prefix must stay unique among the actions, or two lists would read each other's
            // cached results.
            var result = CacheManager.GetOrSet($"ProgramContact_AwardingAgencies_{HttpContext.Current.Request.QueryString}", () => _service.AwardingAgencies(filter), 2);
            return Request.CreateResponse(HttpStatusCode.OK, PagedApiResult<GenericIdAndNameModel<int>>.Success(result), Configuration.Formatters.JsonFormatter);
        }

        [Route("api/programContacts/departmentOfRecordsCoordinatores")]
        [HttpGet]
        [ResponseType(typeof(SwaggerApiResult<IList<GenericIdAndNameModel<int>>>))]
        public HttpResponseMessage DepartmentOfRecordsCoordinatores([FromUri]GenericNameQueryFilter filter)
        {
            // The prefix and route keep the same spelling as the service method.
            var result = CacheManager.GetOrSet($"ProgramContact_DepartmentOfRecordsCoordinatores_{HttpContext.Current.Request.QueryString}", () => _service.DepartmentOfRecordsCoordinatores(filter), 2);
            return Request.CreateResponse(HttpStatusCode.OK, PagedApiResult<GenericIdAndNameModel<int>>.Success(result), Configuration.Formatters.JsonFormatter);
        }

        [Route("api/programContacts/inventoriedBies")]
        [HttpGet]
        [ResponseType(typeof(SwaggerApiResult<IList<GenericIdAndNameModel<int>>>))]
        public HttpResponseMessage InventoriedBies([FromUri]GenericNameQueryFilter filter)
        {
            // The last action follows the same shape. The third argument 2 is the same cache
            // duration used by every action here.
            var result = CacheManager.GetOrSet($"ProgramContact_InventoriedBies_{HttpContext.Current.Request.QueryString}", () => _service.InventoriedBies(filter), 2);
            return Request.CreateResponse(HttpStatusCode.OK, PagedApiResult<GenericIdAndNameModel<int>>.Success(result), Configuration.Formatters.JsonFormatter);
        }
    }
}
