/*
 * Returns one page of active orders whose period-of-performance end date (PopTo) falls in an
 * optional From/Till range, each mapped to an OrderModel with its type, amounts and a program
 * summary. A null filter is replaced by a default one, and each bound narrows the query only when
 * it is set. The query is then ordered, paged by PageHelper, and the rows are projected into a
 * MappedPage that carries the filter's paging values.
 */
using System.Linq;
using ContractManager.Contract.Common;
using ContractManager.Contract.Models;
using ContractManager.Contract.QueryFilters;
using ContractManager.Contract.Services;
using ContractManager.Entities.Common;
using ContractManager.Utilities.Common;
using ContractManager.Utilities.Helpers;

namespace ContractManager.Services.Services
{
    public class PhysicalCompletedReportService:IPhysicalCompletedReportService
    {
      public  Page<OrderModel> Get(PhysicalCompletedReportQueryFilter filter)
        {
            var query = Context.Instance.Container.Orders.Where(o => o.IsActive);
            // Replacing a null filter here lets the date checks and paging below read its
            // properties.
            if (filter == null)
                filter = new PhysicalCompletedReportQueryFilter();
            if (filter.PopEndDateFrom != null)
            {
                // The From date is widened to the beginning of its day, and the widened value is
                // written back into the filter object itself.
                filter.PopEndDateFrom = DateTimeHelper.GetBOD(filter.PopEndDateFrom ?? System.DateTime.Now);
                // Both bounds are inclusive, and when only one is set the range stays open on the
                // other side.
                query = query.Where(e => e.PopTo >= filter.PopEndDateFrom);
            }
            if (filter.PopEndDateTill != null)
            {
                // The Till date is widened to the end of its day, so orders ending at any time on
                // that date are included.
                filter.PopEndDateTill = DateTimeHelper.GetEOD(filter.PopEndDateTill ?? System.DateTime.Now);
                query = query.Where(e => e.PopTo <= filter.PopEndDateTill);
            }
            // Sorting by Id gives paging a deterministic order across pages.
            var result = PageHelper<Entities.Order>.ApplyPaging(query.OrderBy(e => e.Id), filter);
            // The projection maps a missing order type to Id 0 with a null name.
            return new MappedPage<OrderModel>(result.Data.Select(o => new OrderModel
            {
                Id = o.Id,
                OrderNo = o.OrderNo,
                PopFrom = o.PopFrom,
                PopTo = o.PopTo,
                OrderType = new OrderTypeModel()
                {
                    Id = o.OrderType_Id ?? 0,
                    Name = o.OrderType?.Name
                },
                TotalCommulative = PropertyHelper.TruncateDecimal(o.TotalComulative, 2),
                ObligatedAmount = PropertyHelper.TruncateDecimal(o.ObligatedAmount, 2),
                Program = new ProgramSummaryModel()
                {
                    Id = o.Program_Id,
                    Name = o.Program.Name,
                    ProgramNumber = o.Program.ProgramNumber,
                    MaxTermEndDate = o.Program.MaxTermEndDate,
                    MaxTermStartDate = o.Program.MaxTermStartDate,
                    PrimeContractNumber = o.Program.PrimeContractNumber,
                    SubContractNumber = o.Program.SubContractNumber,
                    MainAssignee =
                        string.Join(", ",
                            o.Program.ProgramOwners.Where(po => po.ProgramRole.Name.ToLower().Equals("hp contract administrator"))
                                .Select(c => c.User?.Contact.FirstName + " " + c.User?.Contact.Name))
                }
            }).ToList(), filter.PageSize, filter.PageNo, result.TotalPage, result.TotalRecords, filter.ServerPaging, null);
        }
}
}
