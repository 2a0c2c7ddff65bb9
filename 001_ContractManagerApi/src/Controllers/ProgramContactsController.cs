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

namespace ContractManager.Api.Controllers
{
    /// <summary>
    /// Read-only lookup lists for contact pickers. Each list is cached for 2 (cache units) under
    /// one fixed key per list.
    /// </summary>
    [ContractMangerAuth]
    public class ProgramContactsController : ApiController
    {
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
            // The key does not include the filter, so the first caller's filter decides the cached
            // result. A different name filter within the cache lifetime gets that same list back.
            // Adding the filter to the key would give each filter its own entry.
            var result = CacheManager.GetOrSet("ProgramContact_PrimeContractor", () => _service.PrimeContractors(filter), 2);
            return Request.CreateResponse(HttpStatusCode.OK, PagedApiResult<GenericIdAndNameModel<int>>.Success(result), Configuration.Formatters.JsonFormatter);
        }

        [Route("api/programContacts/awardingOffices")]
        [HttpGet]
        [ResponseType(typeof(SwaggerApiResult<IList<GenericIdAndNameModel<int>>>))]
        public HttpResponseMessage AwardingOffices([FromUri]GenericNameQueryFilter filter)
        {
            // Same fixed-key caching as the prime contractors list: the filter is ignored for any
            // cached hit.
            var result = CacheManager.GetOrSet("ProgramContact_AwardingOffices", () => _service.AwardingOffices(filter), 2);
            return Request.CreateResponse(HttpStatusCode.OK, PagedApiResult<GenericIdAndNameModel<int>>.Success(result), Configuration.Formatters.JsonFormatter);
        }

        [Route("api/programContacts/awardingAgencies")]
        [HttpGet]
        [ResponseType(typeof(SwaggerApiResult<IList<GenericIdAndNameModel<int>>>))]
        public HttpResponseMessage AwardingAgencies([FromUri]GenericNameQueryFilter filter)
        {
            // Same fixed-key caching as the prime contractors list: the filter is ignored for any
            // cached hit.
            var result = CacheManager.GetOrSet("ProgramContact_AwardingAgencies", () => _service.AwardingAgencies(filter), 2);
            return Request.CreateResponse(HttpStatusCode.OK, PagedApiResult<GenericIdAndNameModel<int>>.Success(result), Configuration.Formatters.JsonFormatter);
        }

        [Route("api/programContacts/departmentOfRecordsCoordinatores")]
        [HttpGet]
        [ResponseType(typeof(SwaggerApiResult<IList<GenericIdAndNameModel<int>>>))]
        public HttpResponseMessage DepartmentOfRecordsCoordinatores([FromUri]GenericNameQueryFilter filter)
        {
            // Same fixed-key caching as the prime contractors list: the filter is ignored for any
            // cached hit.
            var result = CacheManager.GetOrSet("ProgramContact_DepartmentOfRecordsCoordinatores", () => _service.DepartmentOfRecordsCoordinatores(filter), 2);
            return Request.CreateResponse(HttpStatusCode.OK, PagedApiResult<GenericIdAndNameModel<int>>.Success(result), Configuration.Formatters.JsonFormatter);
        }

        [Route("api/programContacts/inventoriedBies")]
        [HttpGet]
        [ResponseType(typeof(SwaggerApiResult<IList<GenericIdAndNameModel<int>>>))]
        public HttpResponseMessage InventoriedBies([FromUri]GenericNameQueryFilter filter)
        {
            // Same fixed-key caching as the prime contractors list: the filter is ignored for any
            // cached hit.
            var result = CacheManager.GetOrSet("ProgramContact_InventoriedBies", () => _service.InventoriedBies(filter), 2);
            return Request.CreateResponse(HttpStatusCode.OK, PagedApiResult<GenericIdAndNameModel<int>>.Success(result), Configuration.Formatters.JsonFormatter);
        }
    }
}
