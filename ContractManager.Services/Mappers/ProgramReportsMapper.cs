/*
 * Shapes Program entities into the report models for a financial summary, an aggregate listing and
 * a detailed PDF. Money figures pass through PropertyHelper.TruncateDecimal with two places, and
 * related entities are flattened into ids, names or comma-joined strings. The class holds no
 * state. Each method reads navigation collections such as ContractTypes, ProgramOwners and Orders
 * directly, so a null collection on a program throws instead of yielding an empty value.
 */
using System.Collections.Generic;
using System.Linq;
using ContractManager.Contract.Common;
using ContractManager.Contract.Models;
using ContractManager.Contract.Models.Program;
using ContractManager.Entities;
using ContractManager.Utilities.Helpers;

namespace ContractManager.Services.Mappers
{
    public class ProgramReportsMapper
    {
        /// <summary>
        /// Keeps only id, name and three monetary values, each passed to TruncateDecimal with 2
        /// places so every figure carries at most two decimals.
        /// </summary>
        public IList<ProgramFinancialReportModel> FinancialReport(IList<Program> entities)
        {
            return entities.Select(e => new ProgramFinancialReportModel
            {
                Id = e.Id,
                Name = e.Name,
                CurrentObligatedFunds = PropertyHelper.TruncateDecimal(e.CurrentObligatedFunds, 2),
                CurrentEstimatedLifeCycleContractValue = PropertyHelper.TruncateDecimal(e.CurrentEstimatedLifeCycleContractValue, 2),
                OriginalEstimatedLifeCycleContractValue = PropertyHelper.TruncateDecimal(e.OriginalEstimatedLifeCycleContractValue, 2)
            }).ToList();
        }

        public IList<ProgramModel> MapAggregate(IList<Program> entities)
        {
            // A missing foreign key gives a lookup model with Id 0 and a null Name, so CageCode,
            // PrimeContractor and AwardingAgency are always created, while Phase is null when no
            // phase type is attached. Terms skips links whose Term is null. MainAssignee joins
            // "first name, space, name" for owners whose lowercased role name equals "hp contract
            // administrator", so two such owners give "first1 name1, first2 name2". An owner with
            // a null User contributes a lone space, and a null ProgramRole throws.
            return entities.Select(e => new ProgramModel
            {
                Id = e.Id,
                Name = e.Name,
                ProgramNumber = e.ProgramNumber,
                PrimeContractNumber = e.PrimeContractNumber,
                SubContractNumber = e.SubContractNumber,
                CageCode = new CageCodeModel { Id = e.CageCode_Id ?? 0, Name = e.CageCode?.Name },
                PrimeContractor = new PrimeContractorModel { Id = e.PrimeContractor_Id ?? 0, Name = e.PrimeContractor?.Name },
                AwardingAgency = new AwardingAgencyModel { Id = e.AwardingAgency_Id ?? 0, Name = e.AwardingAgency?.Name },
                MaxTermStartDate = e.MaxTermStartDate,
                MaxTermEndDate = e.MaxTermEndDate,
                Phase = e.ProgramPhaseType != null ? new ProgramPhaseTypeModel
                {
                    Id = e.ProgramPhaseType.Id,
                    Name = e.ProgramPhaseType.Name
                } : null,
                CurrentEstimatedLifeCycleContractValue = PropertyHelper.TruncateDecimal(e.CurrentEstimatedLifeCycleContractValue, 2),
                CurrentObligatedFunds = PropertyHelper.TruncateDecimal(e.CurrentObligatedFunds, 2),
                ContractType = string.Join(", ", e.ContractTypes.Select(c => c.Name)),
                Terms = string.Join(", ", e.ProgramTermAndConditions.Where(c => c.Term != null).Select(c => c.Term?.Name)),
                MainAssignee = string.Join(", ",
                    e.ProgramOwners.Where(o => o.ProgramRole.Name.ToLower()
                            .Equals("hp contract administrator"))
                        .Select(c => c.User?.Contact.FirstName + " " + c.User?.Contact.Name))
            }).ToList();
        }

        public ProgramPdfModel DetailedReport(Program entity)
        {
            // Role names that mark a subcontract. They are split on '|' and compared with the
            // uppercased role name, so "Sub-Contractor" gives YES and a null Role gives NO.
            var subcontractorRoleNames = "SUBCONTRACTOR|SUB-CONTRACTOR";
            // Only active orders feed the estimated cost, fee, fixed and total figures.
            var orders = entity.Orders.Where(o => o.IsActive);

            // Reuses the sequence if it is already an array, otherwise materializes it once, so
            // the four Sum calls enumerate one fixed set instead of re-running the filter each
            // time.
            var ordersActive = orders as Order[] ?? orders.ToArray();
            // Each order total is summed, truncated to two places and replaced with 0m if
            // TruncateDecimal returns null. PaymentOffice puts the contact's Name into LastName.
            // Every procurement regulation link needs a non-null Regulation, because its Name is
            // read without a null check.
            return new ProgramPdfModel
            {
                Id = entity.Id,
                Name = entity.Name,
                AwardDate = entity.AwardDate,
                MaxTermEndDate = entity.MaxTermEndDate,
                MaxTermStartDate = entity.MaxTermStartDate,
                CurrentTermExpiryDate = entity.CurrentTermExpiryDate,
                ProgramNumber = entity.ProgramNumber,
                PrimeContractNumber = entity.PrimeContractNumber,
                SubContractNumber = entity.SubContractNumber,
                ContractIdNumber = entity.ContractIdNumber,
                SpecialBillingProvisions = entity.SpecialBillingProvisions,
                EstimatedCost = PropertyHelper.TruncateDecimal(ordersActive.Sum(o => o.CostComulative), 2) ?? 0m,
                EstimatedFee = PropertyHelper.TruncateDecimal(ordersActive.Sum(o => o.FeeComulative), 2) ?? 0m,
                EstimatedFixed = PropertyHelper.TruncateDecimal(ordersActive.Sum(o => o.FixedPriceComulative), 2) ?? 0m,
                TotalPrice = PropertyHelper.TruncateDecimal(ordersActive.Sum(o => o.TotalComulative), 2) ?? 0m,
                IfSubContract = entity.Role != null && subcontractorRoleNames.Split('|').Contains(entity.Role?.Name.ToUpper()) ? "YES" : "NO",
                PrimeContractor = new PrimeContractorModel
                {
                    Id = entity.PrimeContractor_Id ?? 0,
                    Name = entity.PrimeContractor?.Name
                },
                PaymentOffice = new ContactModel
                {
                    FirstName = entity.PaymentOffice?.FirstName,
                    LastName = entity.PaymentOffice?.Name
                },
                ContractType = string.Join(", ", entity.ContractTypes.Select(c => c.Name)),
                ProcurmentRegulations = entity.ProgramProcurementRegulations.Select(ppr =>
                    new ProgramProcurementRegulationModel
                    {
                        Id = ppr.Id,
                        Notes = ppr.Notes,
                        Regulation = new RegulationModel
                        {
                            Id = ppr.Regulation_Id,
                            Name = ppr.Regulation.Name,
                        }
                    }).ToList(),
                MainAssignee = string.Join(", ",
                    entity.ProgramOwners.Where(o => o.ProgramRole.Name.ToLower()
                            .Equals("hp contract administrator"))
                        .Select(c => c.User?.Contact.FirstName + " " + c.User?.Contact.Name))
            };
        }
    }
}
