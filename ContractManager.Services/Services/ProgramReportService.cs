/*
 * Builds paged report views over active programs: a financial report filtered by inclusive value
 * ranges, an aggregate listing filtered by term and phase ids, and a detail view of one program
 * with its terms and most recent order activity. Both list methods follow one pattern. Each starts
 * from the active programs in the shared context, narrows the query step by step and fixes an
 * ordering. PageHelper then pages the query, and only the page's entities go through the single
 * ProgramReportsMapper. The detail method adds terms fetched from the terms service to the
 * mapper's output.
 */
using System.Linq;
using ContractManager.Contract.Common;
using ContractManager.Contract.Models;
using ContractManager.Contract.Models.Program;
using ContractManager.Contract.QueryFilters;
using ContractManager.Contract.Services;
using ContractManager.Contract.Services.Program;
using ContractManager.Entities;
using ContractManager.Entities.Common;
using ContractManager.Services.Mappers;
using ContractManager.Utilities.Common;
using ContractManager.Utilities.Exceptions;
using ContractManager.Utilities.Helpers;

namespace ContractManager.Services.Services
{
    public class ProgramReportService:IProgramReportService
    {
        /// <summary>
        /// The constructor creates one mapper, and this instance reuses it for every report it
        /// builds.
        /// </summary>
        private readonly ProgramReportsMapper _mapper;
        private readonly ITermAndConditionService _termAndConditionService;
        private readonly IOrderModificationService _modificationService;

        public ProgramReportService(ITermAndConditionService termAndConditionService, IOrderModificationService modificationService)
        {
            _termAndConditionService = termAndConditionService;
            _modificationService = modificationService;
            _mapper = new ProgramReportsMapper();
        }
        public Page<ProgramFinancialReportModel> FinancialReport(ProgramFinancialReportQueryFilter filter)
        {
            var programs =
                Context.Instance.Container.Programs.Where(p => p.IsActive);

            // A missing filter becomes a default one with ServerPaging set, so the paging and the
            // MappedPage arguments below always have a filter to read.
            if (filter == null)
                filter = new ProgramFinancialReportQueryFilter { ServerPaging = true };

            // Both the GreaterThan and LessThan bounds are inclusive, and each bound given adds
            // another Where, so they combine as AND. For example, GreaterThan 100 and LessThan 500
            // keep values from 100 to 500, including both ends.
            if ( filter.CurrentEstimatedLifeCycleContractValueGreaterThan.HasValue)
                 programs =programs.Where(e => e.CurrentEstimatedLifeCycleContractValue >= filter.CurrentEstimatedLifeCycleContractValueGreaterThan.Value);

            if ( filter.CurrentEstimatedLifeCycleContractValueLessThan.HasValue)
                 programs =programs.Where(e => e.CurrentEstimatedLifeCycleContractValue <= filter.CurrentEstimatedLifeCycleContractValueLessThan.Value);

            if ( filter.CurrentObligatedFundsGreaterThan.HasValue)
                 programs =programs.Where(e => e.CurrentObligatedFunds >= filter.CurrentObligatedFundsGreaterThan.Value);

            if ( filter.CurrentObligatedFundsLessThan.HasValue)
                 programs =programs.Where(e => e.CurrentObligatedFunds <= filter.CurrentObligatedFundsLessThan.Value);

            if ( filter.OriginalEstimatedLifeCycleContractValueGreaterThan.HasValue)
                 programs =programs.Where(e => e.OriginalEstimatedLifeCycleContractValue >= filter.OriginalEstimatedLifeCycleContractValueGreaterThan.Value);

            if ( filter.OriginalEstimatedLifeCycleContractValueLessThan.HasValue)
                 programs =programs.Where(e => e.OriginalEstimatedLifeCycleContractValue <= filter.OriginalEstimatedLifeCycleContractValueLessThan.Value);

            // Ordering by descending Id before paging gives a fixed row order across pages,
            // highest ids first.
            var page = PageHelper<Entities.Program>.ApplyPaging(programs.OrderByDescending(e=>e.Id), filter);

            // Only the rows of the current page are mapped; the page count and record total come
            // from PageHelper's result.
            return new MappedPage<ProgramFinancialReportModel>(_mapper.FinancialReport(page.Data), filter.PageSize, filter.PageNo, page.TotalPage, page.TotalRecords,filter.ServerPaging);
        }
        public Page<ProgramModel> Aggregate(ProgramAggregateReportQueryFilter filter)
        {
            var programs = Context.Instance.Container.Programs.Where(e => e.IsActive);

            if (filter == null)
                filter = new ProgramAggregateReportQueryFilter();
            // TermsIds is a comma-separated list such as "3,7". int.Parse throws on any part that
            // is not an integer, including the empty part in "3,,7".
            if (!string.IsNullOrEmpty(filter.TermsIds))
            {
                var termids = filter.TermsIds.Split(',').Select(int.Parse).ToList();
                // A program is kept when any of its term links points at one of the listed ids,
                // and a null Term_Id is compared as 0.
                programs =
                    programs.Where(e => (e.ProgramTermAndConditions.Any(t => termids.Contains(t.Term_Id??0))));
            }
            if (!string.IsNullOrEmpty(filter.PhaseIds))
            {
                // PhaseIds is parsed the same way, and a program with no phase type is compared as
                // 0.
                var ids = filter.PhaseIds.Split(',').Select(int.Parse).ToList();
                programs =
                    programs.Where(e => ids.Contains(e.ProgramPhaseType_Id ?? 0) );
            }
            // Aggregate pages are ordered by ProgramNumber rather than by Id.
            var page = PageHelper<Entities.Program>.ApplyPaging(programs.OrderBy(e=>e.ProgramNumber), filter);
            return new MappedPage<ProgramModel>(_mapper.MapAggregate(page.Data), filter.PageSize, filter.PageNo, page.TotalPage, page.TotalRecords,filter.ServerPaging);
        }
        public ProgramPdfModel DetailedReport(int id)
        {
            var program = Entities.Program.Get(id);
            // A missing program and an inactive one raise the same RuleViolation.
            if (program == null || program.IsActive == false)
            {
                throw new RuleViolation("Program not found");
            }
            // Sorted descending by DateModified, so FirstOrDefault below picks the latest
            // modified active modification for this program.
            var recentOrderModification = Context.Instance.Container.OrderModifications.Where(o => o.IsActive && o.Order.Program_Id == id).OrderByDescending(o => o.DateModified);
            // Terms are requested through the terms service with ServerPaging turned off, and the
            // model receives terms.Data.
            var terms = _termAndConditionService.Get(new TermAndConditionQueryFilter() { ProgramId = id, ServerPaging = false });
            var programModel = _mapper.DetailedReport(program);
            programModel.TermAndConditions = terms.Data;
            
            // An active modification takes precedence, and its order's figures are copied with
            // every money value passed through TruncateDecimal(2). The order branch runs only when
            // no active modification exists. If there is neither, RecentOrderModification and
            // RecentOrder stay as the mapper left them.
            if (recentOrderModification.Any())
            {
                var orderModification = recentOrderModification.FirstOrDefault();

                programModel.RecentOrderModification = new OrderModificationModel()
                {
                    Id = orderModification.Id,
                    ModificationNo = orderModification.ModificationNo,
                    EffactiveDate = orderModification.EffactiveDate,
                    Order = new OrderModel()
                    {
                        Id = orderModification.Order_Id,
                        OrderNo = orderModification.Order.OrderNo,
                        EffactiveDate = orderModification.Order.EffactiveDate,
                        CostCommulative = orderModification.Order.CostComulative.TruncateDecimal(2),
                        FeeCommulative = orderModification.Order.FeeComulative.TruncateDecimal(2),
                        ObligatedAmount = orderModification.Order.ObligatedAmount.TruncateDecimal(2),
                        FixedPriceCommulative = orderModification.Order.FixedPriceComulative.TruncateDecimal(2),
                        TotalCommulative = orderModification.Order.TotalComulative.TruncateDecimal(2),
                    }
                };
            }
            else if (program.Orders.Any(o => o.IsActive))
            {
                // The same descending DateModified ordering applies to orders, taking the latest
                // modified active one.
                var order = program.Orders.Where(o => o.IsActive).OrderByDescending(o => o.DateModified).FirstOrDefault();
                // Copies the same fields with the same truncation as the nested order above.
                programModel.RecentOrder = new OrderModel()
                {
                    Id = order.Id,
                    OrderNo = order.OrderNo,
                    EffactiveDate = order.EffactiveDate,
                    CostCommulative = order.CostComulative.TruncateDecimal(2),
                    FeeCommulative = order.FeeComulative.TruncateDecimal(2),
                    ObligatedAmount = order.ObligatedAmount.TruncateDecimal(2),
                    FixedPriceCommulative = order.FixedPriceComulative.TruncateDecimal(2),
                    TotalCommulative = order.TotalComulative.TruncateDecimal(2),
                };
            }
            return programModel;
        }

    }
}
