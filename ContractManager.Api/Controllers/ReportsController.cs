/*
 * Serves three report queries, each on its own attribute route: program financial figures, an
 * aggregate program view and physically completed orders. Each GET binds a distinct query-filter
 * type from the URI, calls the matching report service directly with no caching, and returns a
 * paged JSON result. Rule violations become failure results at status 200. Here they are built
 * from the whole exception rather than from its user message alone.
 */
using System.Linq;

using System.Net;
using System.Net.Http;
using System.Web.Http;
using System.Web.Http.Description;
using ContractManager.Api.Common;
using ContractManager.Contract.Common;
using ContractManager.Contract.Exporters;
using ContractManager.Contract.Models;
using ContractManager.Contract.Models.Program;
using ContractManager.Contract.QueryFilters;
using ContractManager.Contract.Services;
using ContractManager.Utilities.Common;
using ContractManager.Utilities.Exceptions;

namespace ContractManager.Api.Controllers
{
    /// <summary>
    /// ContractMangerAuth at class level covers all three report routes.
    /// </summary>
    [ContractMangerAuth]
    public class ReportsController : ApiController
    {
        

        #region private members and constructors

        /// <summary>
        /// This one service supplies both the financial report and the aggregate report, so two
        /// routes depend on it.
        /// </summary>
        private readonly IProgramReportService _programReportService;
        /// <summary>
        /// Backs only the physically completed orders route.
        /// </summary>
        private readonly IPhysicalCompletedReportService _physicalCompletedReportService;
        private readonly IPhysicalCompletedReportExporter _physicalCompletedReportExporter;
        private readonly IProgramAggregateReportExporter _aggregateReportExporter;
        private readonly IUsersExporter _usersExporter;
        private readonly IProgramFinancialReportExporter _financialReportExporter;
        private readonly IOrderPdfExporter _orderPdfExporter;
        private readonly IProgramPdfExporter _programPdfExporter;
        private readonly IProgramOrderModificationsReportExporter _orderModificationsReportExporter;
        private readonly IIdiqReportExporter _idiqReportExporter;

        /// <summary>
        /// Each dependency is assigned to its field once. The parameter order differs from the
        /// field order, so match by name when adding or removing one.
        /// </summary>
        public ReportsController(
            IProgramReportService programReportService, 
            IProgramFinancialReportExporter financialReportExporter,
            IOrderPdfExporter orderPdfExporter, 
            IProgramPdfExporter programPdfExporter,
            IProgramOrderModificationsReportExporter orderModificationsReportExporter,
            IUsersExporter usersExporter, 
            IProgramAggregateReportExporter aggregateReportExporter,
            IPhysicalCompletedReportService physicalCompletedReportService,
            IPhysicalCompletedReportExporter physicalCompletedReportExporter, 
            IIdiqReportExporter idiqReportExporter)
        {
            _programReportService = programReportService;
            _financialReportExporter = financialReportExporter;
            _orderPdfExporter = orderPdfExporter;
            _programPdfExporter = programPdfExporter;
            _orderModificationsReportExporter = orderModificationsReportExporter;
            _usersExporter = usersExporter;
            _aggregateReportExporter = aggregateReportExporter;
            _physicalCompletedReportService = physicalCompletedReportService;
            _physicalCompletedReportExporter = physicalCompletedReportExporter;
            _idiqReportExporter = idiqReportExporter;
        }

        #endregion

        #region web methods

        /// <summary>
        /// All three actions are named Get with one parameter each; Web API tells them apart only
        /// by their Route templates, so each template must stay unique or requests become
        /// ambiguous.
        /// </summary>
        [ResponseType(typeof(PagedApiResult<ProgramFinancialReportModel>))]
        [Route("api/Reports/Program/Financial")]
        [HttpGet]
        public HttpResponseMessage Get([FromUri]ProgramFinancialReportQueryFilter filter)
        {
            try
            {
                // Reports are not cached, so every request runs the financial report afresh for
                // the given filter.
                var result = _programReportService.FinancialReport(filter);
                return Request.CreateResponse(HttpStatusCode.OK, PagedApiResult<ProgramFinancialReportModel>.Success(result), Configuration.Formatters.JsonFormatter);
            }
            catch (RuleViolation ex)
            {
                // Failure receives the RuleViolation itself, so the failure payload is built by
                // that overload from the exception rather than from UserMessage alone.
                return Request.CreateResponse(HttpStatusCode.OK, ApiResult<dynamic>.Failure(ex), Configuration.Formatters.JsonFormatter);
            }
        }

        [ResponseType(typeof(SwaggerApiResult<ProgramModel>))]
        [Route("api/Reports/Programs/Aggregate")]
        [HttpGet]
        public HttpResponseMessage Get([FromUri]ProgramAggregateReportQueryFilter filter)
        {
            try
            {
                // The aggregate report comes back as a paged list of ProgramModel, the same model
                // the programs list endpoint returns.
                var result = _programReportService.Aggregate(filter);
                return Request.CreateResponse(HttpStatusCode.OK, PagedApiResult<ProgramModel>.Success(result), Configuration.Formatters.JsonFormatter);
            }
            catch (RuleViolation ex)
            {
                return Request.CreateResponse(HttpStatusCode.OK, ApiResult<dynamic>.Failure(ex), Configuration.Formatters.JsonFormatter);
            }
        }

        [ResponseType(typeof(SwaggerApiResult<OrderModel>))]
        [Route("api/Reports/Orders/physicallyCompleted")]
        [HttpGet]
        public HttpResponseMessage Get([FromUri]PhysicalCompletedReportQueryFilter filter)
        {
            try
            {
                // Orders are selected by PhysicalCompletedReportQueryFilter and returned paged as
                // OrderModel.
                var result = _physicalCompletedReportService.Get(filter);
                return Request.CreateResponse(HttpStatusCode.OK, PagedApiResult<OrderModel>.Success(result), Configuration.Formatters.JsonFormatter);
            }
            catch (RuleViolation ex)
            {
                return Request.CreateResponse(HttpStatusCode.OK, ApiResult<dynamic>.Failure(ex), Configuration.Formatters.JsonFormatter);
            }
        }

        #endregion
    }
}
