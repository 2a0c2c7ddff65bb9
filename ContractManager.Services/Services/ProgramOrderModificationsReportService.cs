/*
 * Builds a report on one program with its active owners and active orders, each order carrying its
 * active modifications. Get checks the program id and loads the program. It then turns the
 * optional comma-separated OrderIds into a list and shapes everything into a
 * ProgramOrderModificationsReportModel in one object initializer. Modifications go through the
 * injected mapper, while the program, its owners and its orders are projected inline.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Web;
using ContractManager.Contract.Common;
using ContractManager.Contract.Models;
using ContractManager.Contract.Models.Reports;
using ContractManager.Contract.QueryFilters;
using ContractManager.Contract.Services;
using ContractManager.Entities;
using ContractManager.Utilities.Exceptions;
using ContractManager.Utilities.Helpers;

namespace ContractManager.Services.Services
{
    public class ProgramOrderModificationsReportService : IProgramOrderModificationsReportService
    {
        private readonly IEntityToModelMapper<OrderModification, OrderModificationModel> _ordermodificationMapper;

        public ProgramOrderModificationsReportService(IEntityToModelMapper<OrderModification, OrderModificationModel> ordermodificationMapper)
        {
            _ordermodificationMapper = ordermodificationMapper;
        }

        public ProgramOrderModificationsReportModel Get(OrderModificationQueryFilter filter)
        {
            // Throw exception if Program Id is not passed
            if (filter.ProgramId == 0)
            {
                // A ProgramId of 0 counts as missing, so no program lookup is attempted.
                throw new RuleViolation("Program id is required");
            }

            var program = Entities.Program.Get(filter.ProgramId);

            // Only a missing program is rejected; IsActive is not checked, so an inactive program
            // still yields a report.
            if (program == null)
            {
                throw new RuleViolation("Program not found");
            }

            // An empty array stands for "all orders" and keeps ids non-null for the ids.Any() call
            // below.
            var ids = new string[]{};
            if (!string.IsNullOrEmpty(filter.OrderIds))
            {
                // Entries are compared as text with each order's Id.ToString(), so "12,15" selects
                // orders 12 and 15, while "12, 15" yields " 15", which matches no order.
                ids = filter.OrderIds.Split(',');
            }
            // Owners are kept only when their user is active, and their names pass through
            // ToPascalCase; ?. leaves a null name null, and LastName is filled from Contact.Name.
            // Orders must be active and, when ids is non-empty, listed in it. Amounts go through
            // TruncateDecimal(2), and a null OrderType stays null. Only active modifications reach
            // the mapper.
            return new ProgramOrderModificationsReportModel()
            {
                Id = program.Id,
                ProgramName = program.Name,
                ProgramNumber = program.ProgramNumber,
                PrimeContractNumber = program.PrimeContractNumber,
                AwardDate = program.AwardDate,
                MaxTermStartDate = program.MaxTermStartDate,
                MaxTermEndDate = program.MaxTermEndDate,
                ProgramOwners = program.ProgramOwners.Where(o => o.User.IsActive).Select(o => new ProgramOwnerModel()
                {
                    Role = new ProgramRoleModel()
                    {
                        Name = o.ProgramRole.Name
                    },
                    User = new UserModel()
                    {
                        Contact = new ContactModel()
                        {
                            FirstName = o.User.Contact.FirstName?.ToPascalCase(),
                            LastName = o.User.Contact.Name?.ToPascalCase(),
                        }
                    }
                }).ToList(), 
                Orders = program.Orders.Where(o => o.IsActive && (!ids.Any() || ids.Contains(o.Id.ToString())))
                    .Select(o => new OrderModel()
                        {
                            Id = o.Id,
                            OrderNo = o.OrderNo,
                            Description = o.Description,
                            CostCommulative = o.CostComulative.TruncateDecimal(2),
                            FeeCommulative = o.FeeComulative.TruncateDecimal(2),
                            ObligatedAmount = o.ObligatedAmount.TruncateDecimal(2),
                            FixedPriceCommulative = o.FixedPriceComulative.TruncateDecimal(2),
                            TotalCommulative = o.TotalComulative.TruncateDecimal(2),
                            OrderType = o.OrderType == null
                                ? null
                                : new OrderTypeModel()
                                {
                                    Id = o.OrderType.Id,
                                    Name = o.OrderType.Name
                                },
                            OrderModifications = _ordermodificationMapper.MapList(o.OrderModifications.Where(om => om.IsActive).ToList())
                        }).ToList()
            };
        }
    }
}
