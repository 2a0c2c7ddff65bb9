/*
 * Converts between Program entities and ProgramModel objects in both directions. Map(entity)
 * builds a full detail model: it hands contract types, the payment office and the phase to
 * injected mappers and builds the small lookup models inline. MapList builds a light model that
 * carries only id, name and the two dates. Map(entity, model) writes model values back onto an
 * existing entity. Named lookups are resolved by name and created when missing, while id lookups
 * go through static Get calls or the Context container. Because it stamps ModifiedBy_Id from
 * Context.Instance.CurrentUser, a current user must be set before the write-back is called.
 */
using System.Collections.Generic;
using System.Linq;

namespace ContractManager.Services.Mappers
{
    using System;
    using Contract.Common;
    using Contract.Models;
    using Entities;
    using ContractManager.Utilities.Helpers;
    using ContractManager.Entities.Common;

    /// <summary>
    /// Implements both mapping interfaces in one class, so one instance serves reads and writes.
    /// The read side and write side are not symmetric: several fields read into the model are never
    /// written back, and lookups are resolved in different ways.
    /// </summary>
    public class ProgramMapper : IEntityToModelMapper<Entities.Program, ProgramModel>, IModelToEntityMapper<Entities.Program, ProgramModel>
    {
        /// <summary>
        /// Used only by Map(entity), to map the ContractTypes collection as a list.
        /// </summary>
        private readonly IEntityToModelMapper<Entities.ContractType, ContractTypeModel> _contractTypeMapper;
        /// <summary>
        /// Maps PaymentOffice when reading; on write the payment office is resolved by id through
        /// Contact.Get instead.
        /// </summary>
        private readonly IEntityToModelMapper<Entities.Contact, ContactModel> _contactMapper;
        private readonly IModelToEntityMapper<Entities.Contact, ContactModel> _contactEntityMapper;
        /// <summary>
        /// Maps the entity's ProgramPhaseType to the model's Phase when reading.
        /// </summary>
        private readonly IEntityToModelMapper<Entities.ProgramPhaseType, ProgramPhaseTypeModel> _phaseMapper;

        /// <summary>
        /// Stores the injected mappers as given, with no null checks, so a missing mapper only
        /// fails when Map(entity) reaches the property that uses it.
        /// </summary>
        public ProgramMapper(IEntityToModelMapper<Entities.ContractType, ContractTypeModel> contractTypeMapper,
            IEntityToModelMapper<Entities.Contact, ContactModel> contactMapper, IEntityToModelMapper<Entities.ProgramPhaseType, ProgramPhaseTypeModel> phaseMapper, IModelToEntityMapper<Entities.Contact, ContactModel> contactEntityMapper)
        {
            _contractTypeMapper = contractTypeMapper;
            _contactMapper = contactMapper;
            _phaseMapper = phaseMapper;
            _contactEntityMapper = contactEntityMapper;
        }

        /// <summary>
        /// Requires a non-null entity whose collections (ContractTypes, ProgramOwners,
        /// ProgramProcurementRegulations, AffiliatedPrograms, OptionPeriods, PerformancePlaces,
        /// ServiceOfferings) are non-null, since each is enumerated directly. DateCreated and
        /// DateModified are not set here; only MapList fills them.
        /// </summary>
        public ProgramModel Map(Entities.Program entity)
        {
            // Two null conventions are used below. ContractOrdering, Role, PaymentOffice, Phase,
            // AwardBasis, CorporateLocation, CorporateDuns, CageCode and Competition stay null
            // when the entity reference is null. AwardingAgency, AwardingOffice,
            // DepartmentOfRecordsCoordinator, PrimeContractor and InventoriedBy always get a model
            // object, with Id 0 and Name null when the reference is missing.
            return new ProgramModel
            {
                Id = entity.Id,
                Name = entity.Name,
                AwardDate = entity.AwardDate,
                CurrentTermExpiryDate = entity.CurrentTermExpiryDate,
                NextNoticeDueBy = entity.NextNoticeDueBy,
                ExerciseRequired = entity.ExerciseRequired,
                MaxTermEndDate = entity.MaxTermEndDate,
                MaxTermStartDate = entity.MaxTermStartDate,
                BasePeriodStartDate = entity.BasePeriodStartDate,
                BasePeriodEndDate = entity.BasePeriodEndDate,
                LetterContractNumber = entity.LetterContractNumber,
                RfpNumber = entity.RfpNumber,
                ProgramNumber = entity.ProgramNumber,
                PrimeContractNumber = entity.PrimeContractNumber,
                SubContractNumber = entity.SubContractNumber,
                ResponsibilityCenter = entity.ResponsibilityCenter,
                ContractIdNumber = entity.ContractIdNumber,
                AuthrizedUsers = entity.AuthorizedUsers,
                SpecialBillingProvisions = entity.SpecialBillingProvisions,
                ContractOrdering = entity.ContractOrdering == null ? null : new ContractOrderingModel
                {
                    Id = entity.ContractOrdering.Id,
                    Name = entity.ContractOrdering.Name
                },
                OriginalEstimatedLifeCycleContractValue = PropertyHelper.TruncateDecimal(entity.OriginalEstimatedLifeCycleContractValue, 2),
                
                CurrentEstimatedLifeCycleContractValue = PropertyHelper.TruncateDecimal(entity.CurrentEstimatedLifeCycleContractValue, 2),
                
                CurrentObligatedFunds = PropertyHelper.TruncateDecimal(entity.CurrentObligatedFunds, 2),
                
                Role = entity.Role == null ? null : new RoleModel
                {
                    Id = entity.Role.Id,
                    Name = entity.Role.Name
                },
                ContractTypes = _contractTypeMapper.MapList(entity.ContractTypes.ToList()),
                PaymentOffice = entity.PaymentOffice != null ? _contactMapper.Map(entity.PaymentOffice) : null,                
                AwardingAgency = new AwardingAgencyModel
                {
                    Id = entity.AwardingAgency?.Id ?? default(int),
                    Name = entity.AwardingAgency?.Name
                },
                AwardingOffice = new AwardingOfficeModel
                {
                    Id = entity.AwardingOffice?.Id ?? default(int),
                    Name = entity.AwardingOffice?.Name
                },
                DepartmentOfRecordsCoordinator = new DepartmentOfRecordsCoordinatorModel
                {
                    Id = entity.DepartmentOfRecordsCoordinator?.Id ?? default(int),
                    Name = entity.DepartmentOfRecordsCoordinator?.Name
                },
                PrimeContractor = new PrimeContractorModel
                {
                    Id = entity.PrimeContractor?.Id ?? default(int),
                    Name = entity.PrimeContractor?.Name
                },
                InventoriedBy = new InventoriedByModel
                {
                    Id = entity.InventoriedBy?.Id ?? default(int),
                    Name = entity.InventoriedBy?.Name
                },
                Owners = entity.ProgramOwners.Where(o => o.User.IsActive == true)
                .Select(po => new ProgramOwnerModel
                {
                    Id = po.Id,
                    User = new UserModel
                    {
                        Id = po.User.Id,
                        Contact = new ContactModel
                        {
                            FirstName = po.User.Contact.FirstName?.ToPascalCase(),
                            LastName = po.User.Contact.Name?.ToPascalCase()
                        }
                    },
                    Role = new ProgramRoleModel
                    {
                        Id = po.ProgramRole_Id,
                        Name = po.ProgramRole.Name
                    }
                }).ToList(),
                Phase = entity.ProgramPhaseType != null ? _phaseMapper.Map(entity.ProgramPhaseType) : null,
                MainAssignee = string.Join(", ", entity.ProgramOwners.Where(o => o.ProgramRole.Name.ToLower().Equals("hp contract administrator"))
                .Select(c => c.User?.Contact.FirstName + " " + c.User?.Contact.Name)),
                ProcurmentRegulations = entity.ProgramProcurementRegulations.Select(ppr => new ProgramProcurementRegulationModel
                {
                    Id = ppr.Id,
                    Notes = ppr.Notes,
                    Regulation = new RegulationModel
                    {
                        Id = ppr.Regulation_Id,
                        Name = ppr.Regulation.Name
                    }
                }).ToList(),
                AffiliatedPrograms = entity.AffiliatedPrograms.Where(a => a.AffiliatedToProgram.IsActive == true).OrderBy(o => o.Id).Select(affiliation => new AffiliatedProgramModel
                {
                    Id = affiliation.Id,
                    AffiliatedProgram = new ProgramSummaryModel
                    {
                        Id = affiliation.AffilatedProgram_Id,
                        Name = affiliation.AffiliatedToProgram.Name
                    },
                    AffiliationType = new AffiliationTypeModel
                    {
                        Id = affiliation.AffiliationType_Id,
                        Name = affiliation.AffiliationType.Name
                    }
                }).ToList(),
                OptionPeriods = entity.OptionPeriods.Select(op => new OptionPeriodModel
                {
                    Id = op.Id,
                    Number = op.Number,
                    StartDate = op.StartDate,
                    EndDate = op.EndDate
                }).ToList(),
                PerformancePlaces = entity.PerformancePlaces.Where(p => p.IsActive).Select(pp => new PerformancePlaceModel
                {
                    Id = pp.Id,
                    Name = pp.Name
                }).ToList(),
                ServiceOfferings = entity.ServiceOfferings.Select(s => new ServiceOfferingModel
                {
                    Id = s.Id,
                    Name = s.Name
                }).ToList(),
                AwardBasis = entity.AwardBasi == null ? null : new AwardBasisModel
                {
                    Id = entity.AwardBasi.Id,
                    Name = entity.AwardBasi.Name
                },
                CorporateLocation = entity.CorporateLocation == null ? null : new CorporateLocationModel
                {
                    Id = entity.CorporateLocation.Id,
                    Name = entity.CorporateLocation.Name
                },
                CorporateDuns = entity.CorporateDuns == null ? null : new CorporateDunsModel
                {
                    Id = entity.CorporateDuns.Id,
                    Name = entity.CorporateDuns.Name
                },
                CageCode = entity.CageCode == null ? null : new CageCodeModel
                {
                    Id = entity.CageCode.Id,
                    Name = entity.CageCode.Name
                },
                Competition = entity.Competition == null ? null : new CompetitionModel
                {
                    Id = entity.Competition.Id,
                    Name = entity.Competition.Name
                }
            };

        }

        /// <summary>
        /// Produces summary models for lists: only Id, Name, DateCreated and DateModified are set,
        /// and every other property keeps its default. It does not call Map(entity), so no lookups
        /// or collections are touched. A null list throws, and an empty list gives an empty result.
        /// </summary>
        public IList<ProgramModel> MapList(IList<Entities.Program> entities)
        {
            return entities.Select(e => new ProgramModel
            {
                Id = e.Id,
                Name = e.Name,
                DateCreated = e.DateCreated,
                DateModified = e.DateModified
            }).ToList();
        }

        /// <summary>
        /// Mutates and returns the entity passed in rather than creating a new one, so the caller's
        /// tracked instance carries the changes. Fields not assigned here keep their current entity
        /// values. These include ProgramNumber, CurrentEstimatedLifeCycleContractValue,
        /// CurrentObligatedFunds, the collections and ContractTypes.
        /// </summary>
        public Entities.Program Map(Entities.Program entity, ProgramModel model)
        {
            entity.Name = model.Name;            
            entity.AwardDate = model.AwardDate;
            // A non-zero Id marks an entity that already exists, so only updates get a
            // DateModified stamp. A new entity with Id 0 leaves DateModified untouched.
            if (entity.Id != default(int))
            {
                entity.DateModified = DateTime.UtcNow;
            }
            // These values are copied unconditionally, so whatever the model holds replaces the
            // entity value.
            entity.CurrentTermExpiryDate = model.CurrentTermExpiryDate;
            entity.NextNoticeDueBy = model.NextNoticeDueBy;
            entity.ExerciseRequired = model.ExerciseRequired;
            // The four period dates are copied only when the model supplies a value. A null date
            // in the model keeps the stored date instead of clearing it.
            if (model.MaxTermEndDate.HasValue) entity.MaxTermEndDate = model.MaxTermEndDate;            
            if (model.MaxTermStartDate.HasValue) entity.MaxTermStartDate = model.MaxTermStartDate;            
            if (model.BasePeriodStartDate.HasValue) entity.BasePeriodStartDate = model.BasePeriodStartDate;            
            if (model.BasePeriodEndDate.HasValue) entity.BasePeriodEndDate = model.BasePeriodEndDate;
            entity.ResponsibilityCenter = model.ResponsibilityCenter;
            entity.SpecialBillingProvisions = model.SpecialBillingProvisions;
            entity.AuthorizedUsers = model.AuthrizedUsers;
            // Throws if Context.Instance.CurrentUser is null, so a user context must be set before
            // mapping a save.
            entity.ModifiedBy_Id = Context.Instance.CurrentUser.Id;
            entity.LetterContractNumber = model.LetterContractNumber;
            entity.ContractIdNumber = model.ContractIdNumber;
            // Only the original lifecycle value is written back; it is not passed through the
            // truncation used when reading.
            entity.OriginalEstimatedLifeCycleContractValue = model.OriginalEstimatedLifeCycleContractValue;
            entity.RfpNumber = model.RfpNumber;
            entity.PrimeContractNumber = model.PrimeContractNumber;
            entity.SubContractNumber = model.SubContractNumber;
            // Name-based lookups follow one pattern. A null model or an empty name leaves the
            // existing reference alone. Otherwise the entity is fetched by name, and if none is
            // found a new active one is attached. For example, a name that Get does not find
            // yields a new AwardingAgency with that name and IsActive true.
            if (!string.IsNullOrEmpty(model.AwardingAgency?.Name))
            {
                entity.AwardingAgency = AwardingAgency.Get(model.AwardingAgency.Name) ?? new AwardingAgency() { Name = model.AwardingAgency.Name, IsActive = true };
            }
            // Same name-or-create rule as the awarding agency, applied to the awarding office.
            if (!string.IsNullOrEmpty(model.AwardingOffice?.Name))
            {
                entity.AwardingOffice = AwardingOffice.Get(model.AwardingOffice.Name) ?? new AwardingOffice() { Name = model.AwardingOffice.Name, IsActive = true };
            }
            // Same name-or-create rule, applied to the department of records coordinator.
            if (!string.IsNullOrEmpty(model.DepartmentOfRecordsCoordinator?.Name))
            {
                entity.DepartmentOfRecordsCoordinator = DepartmentOfRecordsCoordinator.Get(model.DepartmentOfRecordsCoordinator.Name) ??
                    new DepartmentOfRecordsCoordinator() { Name = model.DepartmentOfRecordsCoordinator.Name, IsActive = true };
            }
            // Same name-or-create rule, applied to the prime contractor.
            if (!string.IsNullOrEmpty(model.PrimeContractor?.Name))
            {
                entity.PrimeContractor = PrimeContractor.Get(model.PrimeContractor.Name) ??
                    new PrimeContractor() { Name = model.PrimeContractor.Name, IsActive = true };
            }
            // Same name-or-create rule, applied to InventoriedBy.
            if (!string.IsNullOrEmpty(model.InventoriedBy?.Name))
            {
                entity.InventoriedBy = InventoriedBy.Get(model.InventoriedBy.Name) ??
                    new InventoriedBy() { Name = model.InventoriedBy.Name, IsActive = true };
            }

            var pt = entity.ProgramPhaseType;
            // Id-based lookups differ from the name-based ones above: a null model value or an Id
            // of 0 clears the reference to null rather than keeping it. The phase is looked up in
            // the Context container's ProgramPhaseTypes; SingleOrDefault yields null when no row
            // matches and throws if more than one does.
            entity.ProgramPhaseType = model.Phase != null && model.Phase.Id != default(int) ? Context.Instance.Container.ProgramPhaseTypes.SingleOrDefault(p => p.Id == model.Phase.Id) : null;
            var co = entity.ContractOrdering;
            // Resolved by id through ContractOrdering.Get, and cleared when the model has no
            // ordering or its Id is 0.
            entity.ContractOrdering = model.ContractOrdering != null && model.ContractOrdering.Id != default(int) ?
                ContractOrdering.Get(model.ContractOrdering.Id) : null;
            var r = entity.Role;
            // Same clear-on-missing-id rule, applied to Role through Role.Get.
            entity.Role = model.Role != null && model.Role.Id != default(int) ?
                Role.Get(model.Role.Id) : null;
            var ab = entity.AwardBasi;
            // The model's AwardBasis is written to the entity's AwardBasi, resolved by id through
            // AwardBasi.Get.
            entity.AwardBasi = model.AwardBasis != null && model.AwardBasis.Id != default(int) ?
                AwardBasi.Get(model.AwardBasis.Id) : null;
            var cd = entity.CorporateDuns;
            // Same clear-on-missing-id rule, applied to CorporateDuns.
            entity.CorporateDuns = model.CorporateDuns != null && model.CorporateDuns.Id != default(int) ?
                CorporateDuns.Get(model.CorporateDuns.Id) : null;
            var cl = entity.CorporateLocation;
            // Same clear-on-missing-id rule, applied to CorporateLocation.
            entity.CorporateLocation = model.CorporateLocation != null && model.CorporateLocation.Id != default(int) ?
                CorporateLocation.Get(model.CorporateLocation.Id) : null;
            var cc = entity.CageCode;
            // Same clear-on-missing-id rule, applied to CageCode.
            entity.CageCode = model.CageCode != null && model.CageCode.Id != default(int) ?
                CageCode.Get(model.CageCode.Id) : null;
            var cm = entity.Competition;
            // Same clear-on-missing-id rule, applied to Competition.
            entity.Competition = model.Competition != null && model.Competition.Id != default(int) ?
                Competition.Get(model.Competition.Id) : null;
            var paymentOffice = entity.PaymentOffice;
            // The payment office is resolved by id through Contact.Get and cleared when the model
            // gives none. This side does not go through the injected contact mappers.
            entity.PaymentOffice = model.PaymentOffice != null && model.PaymentOffice.Id != default(int) ? Contact.Get(model.PaymentOffice.Id) : null;
            // Returns the same instance that was passed in, so callers may ignore the return value
            // or chain on it.
            return entity;
        }
    }
}
