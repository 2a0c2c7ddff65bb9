/*
 * Implements the program service: it filters and pages active programs, gets one by id, builds a
 * dashboard, and creates, updates by named section, and deletes programs. Each write opens a
 * ContractManagerTransactionalScope, changes entities through its container, saves, then clears
 * the "Program" cache entry. Create and Update also write an audit record through DbLogger. Create
 * uses the private Update helper to attach the linked lookup collections, while the public Update
 * sends each section name to one private handler. Most handlers either overwrite scalar fields or
 * sync a child collection against the model's list, matching items by Id.
 */
namespace ContractManager.Services.Services
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using ContractManager.Contract.Common;
    using ContractManager.Contract.Models;
    using ContractManager.Contract.QueryFilters;
    using ContractManager.Contract.Services;
    using ContractManager.Entities;
    using ContractManager.Services.Common;
    using Entities.Common;
    using Utilities.Common;
    using Utilities.Exceptions;
    using Utilities.Helpers;

    /// <summary>
    /// Turns ProgramModel requests into changes on Program entities and maps the results back into
    /// ProgramModel instances. Reads outside Create, Update and Delete go through the shared
    /// Context.Instance.Container rather than a transactional scope.
    /// </summary>
    public class ProgramService : IProgramService
    {
        /// <summary>
        /// The _mapper.
        /// </summary>
        private readonly IEntityToModelMapper<Entities.Program, ProgramModel> _mapper;

        /// <summary>
        /// The _entity mapper.
        /// </summary>
        private readonly IModelToEntityMapper<Entities.Program, ProgramModel> _entityMapper;

        /// <summary>
        /// The contact entity mapper.
        /// </summary>
        private readonly IModelToEntityMapper<Contact, ContactModel> _contactEntityMapper;

        /// <summary>
        /// The _validator
        /// </summary>
        private readonly IValidator<ProgramModel> _validator;

        private object temp;

        /// <summary>
        /// Receives its mappers and validator by injection and stores them unchanged in the
        /// readonly fields.
        /// </summary>
        public ProgramService(IEntityToModelMapper<Entities.Program, ProgramModel> mapper, IModelToEntityMapper<Entities.Program, ProgramModel> entityMapper, IValidator<ProgramModel> validator, IModelToEntityMapper<Contact, ContactModel> contactEntityMapper)
        {
            this._mapper = mapper;
            this._entityMapper = entityMapper;
            this._validator = validator;
            this._contactEntityMapper = contactEntityMapper;
        }

        /// <summary>
        /// Builds one query from the filter by adding a Where clause for each criterion that is
        /// set, so criteria combine with AND. Text fields are lowered on both sides, which makes
        /// the match case-insensitive. RFP, prime, sub, letter and contract id numbers must match
        /// exactly, while program number, search text and name only need to contain the given text.
        /// Inactive programs are never returned.
        /// </summary>
        public Page<ProgramModel> Get(ProgramQueryFilter filter)
        {
            // Starts from active programs only, so a soft-deleted program cannot match any filter.
            var query = Entities.Common.Context.Instance.Container.Programs.Where(e => e.IsActive);
            if (!string.IsNullOrEmpty(filter.RpfNumber))
            {
                // The filter property is spelled RpfNumber and the entity property RfpNumber; they
                // are different members.
                query = query.Where(e => e.RfpNumber.ToLower().Equals(filter.RpfNumber.ToLower()));
            }
            if (!string.IsNullOrEmpty(filter.PrimeContractNumber))
            {
                query = query.Where(e => e.PrimeContractNumber.ToLower().Equals(filter.PrimeContractNumber.ToLower()));
            }
            if (!string.IsNullOrEmpty(filter.SubContractNumber))
            {
                query = query.Where(e => e.SubContractNumber.ToLower().Equals(filter.SubContractNumber.ToLower()));
            }

            if (!string.IsNullOrEmpty(filter.ProgramNumber))
            {
                query = query.Where(e => e.ProgramNumber.ToLower().Contains(filter.ProgramNumber.ToLower()));
            }

            // SearchText matches if either the program number or the name contains it, ignoring
            // case; for example "ab" matches the name "Lab Services".
            if (!string.IsNullOrEmpty(filter.SearchText))
            {
                query = query.Where(e => e.ProgramNumber.ToLower().Contains(filter.SearchText.ToLower()) || e.Name.ToLower().Contains(filter.SearchText.ToLower()));
            }

            if (!string.IsNullOrEmpty(filter.LetterContractNumber))
            {
                query = query.Where(e => e.LetterContractNumber.ToLower().Equals(filter.LetterContractNumber.ToLower()));
            }
            if (!string.IsNullOrEmpty(filter.ContractIdNumber))
            {
                query = query.Where(e => e.ContractIdNumber.ToLower().Equals(filter.ContractIdNumber.ToLower()));
            }
            // A PhaseId of zero means no phase filter, so zero cannot be used to search for a real
            // phase id.
            if (filter.PhaseId != 0)
            {
                query = query.Where(e => e.ProgramPhaseType_Id == filter.PhaseId);
            }
            if (filter.ContractTypeId != 0)
            {
                // A program matches when any one of its linked contract types has the requested
                // id.
                query = query.Where(e => e.ContractTypes.Any(c => c.Id == filter.ContractTypeId));
            }
            // Unlike the other text criteria, this checks only for null. An empty Name is
            // therefore applied, and since every name contains "", it matches every program.
            if (filter.Name != null)
            {
                query = query.Where(e => e.Name.ToLower().Contains(filter.Name.ToLower()));
            }
            if (filter.ProgramIds != null)
            {
                // ProgramIds is a comma-separated list of ids. Each entry is compared with the
                // id's decimal text, so "3,17" returns programs 3 and 17, and an entry must match
                // that text exactly.
                var ids = filter.ProgramIds.Split(',');
                query = query.Where(e => ids.Contains(e.Id.ToString()));
            }
            // Sorting by descending Id puts the newest programs first and gives paging a fixed
            // order before PageHelper cuts out the requested page.
            var page = PageHelper<Entities.Program>.ApplyPaging(query.OrderByDescending(e => e.Id), filter);
            // The page and size come from the filter, and the totals come from the paged result;
            // only the current page's entities are mapped.
            return new MappedPage<ProgramModel>(this._mapper.MapList(page.Data), filter.PageSize, filter.PageNo, page.TotalPage, page.TotalRecords, filter.ServerPaging);
        }

        /// <summary>
        /// Loads a program by id and treats a missing program and an inactive one the same way, by
        /// throwing a RuleViolation.
        /// </summary>
        public ProgramModel Get(int id)
        {
            var program = Entities.Program.Get(id);
            if (program == null || !program.IsActive)
            {
                throw new RuleViolation("Program not found");
            }

            return this._mapper.Map(program);
        }

        /// <summary>
        /// Returns the five active programs created most recently and the five modified most
        /// recently. Programs never modified have a null DateModified and are left out of the
        /// second list. Both queries run when ToList is called during mapping.
        /// </summary>
        public DashboardModel Dashboard()
        {
            var activePrograms = Entities.Common.Context.Instance.Container.Programs.Where(p => p.IsActive);
            var lastCreated = activePrograms.OrderByDescending(p => p.DateCreated).Take(5);
            var lastUpdated = activePrograms.Where(p=>p.DateModified!= null).OrderByDescending(p => p.DateModified).Take(5);
            return new DashboardModel
                         {
                             LastCreated = this._mapper.MapList(lastCreated.ToList()),
                             LastUpdated = this._mapper.MapList(lastUpdated.ToList())
                         };
        }

        /// <summary>
        /// Validates the model with the "create" rules, then builds the entity, assigns the next
        /// program number, and saves twice. The first save gives the entity its Id. The child rows
        /// for regulations, affiliations and owners are added after that because they set
        /// Program_Id to that Id, and the second save writes them. If the code throws before the
        /// scope is disposed, neither save is part of a completed return.
        /// </summary>
        public ProgramModel Create(ProgramModel model)
        {
            ExceptionHelper.Validate(this._validator.Evaluate(model, "create"));
            using (var scope = new ContractManagerTransactionalScope(false))
            {
                var entity = this._entityMapper.Map(new Entities.Program(), model);
                // The creator is the current user from the shared context, and creation time is
                // recorded in UTC.
                entity.CreatedBy_Id = Context.Instance.CurrentUser.Id;
                entity.IsActive = true;
                entity.DateCreated = DateTime.UtcNow;
                // Attaches contract types, performance places, service offerings and option
                // periods. The entity has no Id yet, so the helper takes its add-only branch.
                entity = this.Update(entity, model, scope);
                // Finds the highest sequence among all stored programs, active or not. It reads
                // the part after the first '.' in each number, or the whole number when there is
                // no dot. For example, "0000001.7" and "0000001.12" give 12, so the new number is
                // "0000001.13". With no programs the sequence starts at 1. Every program number
                // has to convert to an int this way.
                var lastGenerated = scope.Container.Programs.Any()
                                        ? scope.Container.Programs.Select(p => p.ProgramNumber).ToList().Max(pn => Convert.ToInt32(pn.Split('.').Length > 1 ? pn.Split('.')[1] : pn))
                                        : 0;
                entity.ProgramNumber = $"0000001.{lastGenerated + 1}";
                scope.Container.Programs.Add(entity);
                scope.Save();
                // The null-conditional skips this step when the model has no regulations. Each
                // regulation is loaded by id and stored with the notes from the model.
                model.ProcurmentRegulations?.ToList().ForEach(ppr =>
                {
                    scope.Container.ProgramProcurementRegulations.Add(new ProgramProcurementRegulation()
                            {
                                Program_Id = entity.Id,
                                Regulation = Regulation.Get(ppr.Regulation.Id),
                                Notes = ppr.Notes
                            });
                });
                // Each affiliation links this program to another program, loaded by id, with an
                // affiliation type.
                model.AffiliatedPrograms?.ToList().ForEach(affiliation =>
                {
                    scope.Container.AffiliatedPrograms.Add(new AffiliatedProgram()
                            {
                                Program_Id = entity.Id,
                                AffiliatedToProgram = Entities.Program.Get(affiliation.AffiliatedProgram.Id),
                                AffiliationType = AffiliationType.Get(affiliation.AffiliationType.Id)
                            });
                });
                // Owner rows with a User.Id of zero are skipped, so empty entries from the client
                // create no owner. Every owner that is added starts as active.
                model.Owners?.Where(o=>o.User.Id!=0).ToList().ForEach(o =>
                {
                    scope.Container.ProgramOwners.Add(new ProgramOwner()
                            {
                                User = User.Get(o.User.Id), Program_Id = entity.Id, ProgramRole = ProgramRole.Get(o.Role.Id), IsActive = true
                            });
                });
                scope.Save();
                // The cache is cleared only after the second save succeeds. Passing null as the
                // old value marks this log entry as a creation.
                CacheManager.Remove("Program");
                DbLogger.Log(entity, null, null);
                return this._mapper.Map(entity);
            }
        }
        /// <summary>
        /// Updates one section of an active program. The section name is compared after ToUpper, so
        /// it ignores case. A name that matches no case changes no fields, but the modified-by user
        /// and date are still stamped and saved. Every handler returns the same entity it was
        /// given.
        /// </summary>
        public ProgramModel Update(int id, ProgramModel model, string section)
        {
            // The route id replaces any id in the body before validation, so the "update" rules
            // check the program being changed.
            model.Id = id;
            ExceptionHelper.Validate(this._validator.Evaluate(model, "update"));
            using (var scope = new ContractManagerTransactionalScope(false))
            {
                // Only an active program can be updated; a missing or soft-deleted one throws
                // before any change is made.
                var entity = scope.Container.Programs.SingleOrDefault(p => p.Id == id && p.IsActive);
                if (entity == null || !entity.IsActive)
                {
                    throw new RuleViolation("Program does not exist");
                }
                // The section is checked only after the program is found, so an unknown id reports
                // a missing program even when the section is empty.
                if (string.IsNullOrWhiteSpace(section))
                {
                    throw new RuleViolation("Not sure which section to update");
                }
                // A copy of the values before the section update, for the audit log.
                var oldItem = scope.Container.Entry(entity).CurrentValues.ToObject();
                switch (section.ToUpper())
                {
                    case "GENERAL_INFORMATION":
                        entity = this.UpdateGeneralInformation(entity, model);
                        break;
                    case "SUMMARY_INFORMATION":
                        entity = this.UpdateSummaryInformation(entity, model, scope);
                        break;
                    case "CONTRACT_TYPES":
                        entity = this.UpdateContractType(entity, model, scope);
                        break;
                    case "PRIMARY_PLACE_OF_PERFORMANCES":
                        entity = this.UpdatePrimaryPlaceOfPerformances(entity, model, scope);
                        break;
                    case "AWARD_BASIS":
                        entity = this.UpdateAwardBasis(entity, model, scope);
                        break;
                    case "SERVICE_OFFERINGS":
                        entity = this.UpdateServiceOfferings(entity, model, scope);
                        break;
                    case "CORPORATE_IDENTIFIER":
                        entity = this.UpdateCorporateIdentifier(entity, model, scope);
                        break;
                    case "RENEWAL":
                        entity = this.UpdateRenewal(entity, model, scope);
                        break;
                    case "DATES":
                        entity = this.UpdateDates(entity, model, scope);
                        break;
                    case "OPTION_PERIODS":
                        entity = this.UpdateOptionPeriods(entity, model, scope);
                        break;
                    case "PROCUREMENT_REGULATIONS":
                        entity = this.UpdateProcurementRegulations(entity, model, scope);
                        break;
                    case "OWNERS":
                        entity = this.UpdateOwners(entity, model, scope);
                        break;
                    case "AFFILIATIONS":
                        entity = this.UpdateAffiliations(entity, model, scope);
                        break;
                    case "FINANCIAL_CONTROL_DATA":
                        entity = this.UpdateFinancialControlData(entity, model, scope);
                        break;
                    case "PAYMENT_INFORMATION":
                        entity = this.UpdatePaymentInformation(entity, model, scope);
                        break;
                    case "MECHANICS":
                        entity = this.UpdateMechanics(entity, model, scope);
                        break;
                    case "FINANCIAL":
                        entity = this.UpdateFinancial(entity, model, scope);
                        break;
                }
                // These stamps are applied after the section handler so that they form part of the
                // same save as the section's changes.
                entity.ModifiedBy_Id = Context.Instance.CurrentUser.Id;
                entity.DateModified = DateTime.UtcNow;
                scope.Save();
                CacheManager.Remove("Program");
                // The log gets the entity after the save together with the values captured before
                // the switch.
                DbLogger.Log(entity, oldItem, null);
                return this._mapper.Map(entity);
            }
        }

        /// <summary>
        /// Overwrites only the original estimated life-cycle contract value, so a null from the
        /// model clears it.
        /// </summary>
        private Entities.Program UpdateFinancial(Entities.Program entity, ProgramModel model, ContractManagerTransactionalScope scope)
        {
            
            entity.OriginalEstimatedLifeCycleContractValue = model.OriginalEstimatedLifeCycleContractValue;

            return entity;
        }
        /// <summary>
        /// Overwrites the authorized users text. Contract ordering is loaded by id, and a null or
        /// zero id clears it.
        /// </summary>
        private Entities.Program UpdateMechanics(Entities.Program entity, ProgramModel model, ContractManagerTransactionalScope scope)
        {
            entity.AuthorizedUsers = model.AuthrizedUsers;
            this.temp = entity.ContractOrdering;
            entity.ContractOrdering = model.ContractOrdering != null && model.ContractOrdering.Id != 0 ? ContractOrdering.Get(model.ContractOrdering.Id) : null;
            return entity;
        }
        /// <summary>
        /// Sets the payment office to the Contact with the model's id, or clears it when the id is
        /// null or zero, and overwrites the special billing provisions.
        /// </summary>
        private Entities.Program UpdatePaymentInformation(Entities.Program entity, ProgramModel model, ContractManagerTransactionalScope scope)
        {
            this.temp = entity.PaymentOffice;
            entity.PaymentOffice = model.PaymentOffice != null && model.PaymentOffice.Id != 0 ? Contact.Get(model.PaymentOffice.Id) : null;
            entity.SpecialBillingProvisions = model.SpecialBillingProvisions;
            return entity;
        }
        /// <summary>
        /// Overwrites the responsibility center with the model value, including null.
        /// </summary>
        private Entities.Program UpdateFinancialControlData(Entities.Program entity, ProgramModel model, ContractManagerTransactionalScope scope)
        {
            entity.ResponsibilityCenter = model.ResponsibilityCenter;
            return entity;
        }

        /// <summary>
        /// Syncs affiliation rows using the model's row ids. Entries with Id zero are new rows to
        /// insert. Existing rows whose id is not in the model list are deleted. A null list leaves
        /// affiliations unchanged, but an empty list deletes them all.
        /// </summary>
        private Entities.Program UpdateAffiliations(Entities.Program entity, ProgramModel model, ContractManagerTransactionalScope scope)
        {
            model.AffiliatedPrograms?.Where(pr => pr.Id == 0).ToList().ForEach(affiliation =>
                {
                    scope.Container.AffiliatedPrograms.Add(new AffiliatedProgram()
                            {
                                Program_Id = entity.Id,
                                AffiliatedToProgram = Entities.Program.Get(affiliation.AffiliatedProgram.Id),
                                AffiliationType = AffiliationType.Get(affiliation.AffiliationType.Id)
                            });
                });
            if (model.AffiliatedPrograms != null)
            {
                // Ids here are affiliation row ids, not the ids of the linked programs, so
                // changing only the linked program on an existing row is not picked up.
                entity.AffiliatedPrograms.Where(pr => model.AffiliatedPrograms.All(mp => mp.Id != pr.Id))
                    .ToList()
                    .ForEach(affiliation => scope.Container.AffiliatedPrograms.Remove(affiliation));
            }
            return entity;
        }

        /// <summary>
        /// Syncs owners by row id: it first deletes owners missing from the model list, then
        /// inserts entries with Id zero that name a real user. A null list skips both steps, and an
        /// empty list deletes every owner.
        /// </summary>
        private Entities.Program UpdateOwners(Entities.Program entity, ProgramModel model, ContractManagerTransactionalScope scope)
        {
            if (model.Owners != null)
            {
                // RemoveRange takes the rows directly from the entity's ProgramOwners collection,
                // so the filter sees the owners as loaded before this call.
                scope.Container.ProgramOwners.RemoveRange(entity.ProgramOwners.Where(e => model.Owners.All(mc => mc.Id != e.Id)));
            }

            // Entries that already have an Id are neither inserted again nor updated, so changing
            // the role of an existing owner in the model has no effect here.
            model.Owners?.Where(c => c.Id == 0 && c.User.Id != 0).ToList().ForEach(o =>
                {
                    scope.Container.ProgramOwners.Add(new ProgramOwner()
                    {
                        User = User.Get(o.User.Id),
                        Program_Id = entity.Id,
                        ProgramRole = ProgramRole.Get(o.Role.Id),
                        IsActive = true
                    });
                });

            return entity;
        }

        /// <summary>
        /// Follows the same row-id sync as affiliations: entries with Id zero become new regulation
        /// rows with their notes, and stored rows missing from the model list are deleted. Notes on
        /// rows that already exist are not rewritten.
        /// </summary>
        private Entities.Program UpdateProcurementRegulations(Entities.Program entity, ProgramModel model, ContractManagerTransactionalScope scope)
        {
            model.ProcurmentRegulations?.Where(pr => pr.Id == 0).ToList().ForEach(ppr =>
                {
                    scope.Container.ProgramProcurementRegulations.Add(new ProgramProcurementRegulation()
                    {
                        Program_Id = entity.Id,
                        Regulation = Regulation.Get(ppr.Regulation.Id),
                        Notes = ppr.Notes
                    });
                });

            if (model.ProcurmentRegulations != null)
            {
                entity.ProgramProcurementRegulations.Where(pr => model.ProcurmentRegulations.All(mp => mp.Id != pr.Id))
                      .ToList()
                      .ForEach(ppr => scope.Container.ProgramProcurementRegulations.Remove(ppr));
            }

            return entity;
        }

        /// <summary>
        /// Inside a non-null list, periods with Id zero are added to the entity's collection and
        /// stored periods missing from the list are deleted. Periods that already exist keep their
        /// number and dates even if the model changes them.
        /// </summary>
        private Entities.Program UpdateOptionPeriods(Entities.Program entity, ProgramModel model, ContractManagerTransactionalScope scope)
        {
            if (model.OptionPeriods != null)
            {
                model.OptionPeriods.Where(c => c.Id == 0).ToList().ForEach(period =>
                    {
                        entity.OptionPeriods.Add(new OptionPeriod { Number = period.Number, StartDate = period.StartDate, EndDate = period.EndDate });
                    });
                entity.OptionPeriods.Where(c => model.OptionPeriods.All(ec => ec.Id != c.Id))
                      .ToList()
                      .ForEach(period => scope.Container.OptionPeriods.Remove(OptionPeriod.Get(period.Id)));
            }

            return entity;
        }

        /// <summary>
        /// The award date is always overwritten, so a null from the model clears it. The four term
        /// and base-period dates change only when the model has a value, which means this section
        /// cannot clear them.
        /// </summary>
        private Entities.Program UpdateDates(Entities.Program entity, ProgramModel model, ContractManagerTransactionalScope scope)
        {
            entity.AwardDate = model.AwardDate;
            if (model.MaxTermEndDate.HasValue)
            {
                entity.MaxTermEndDate = model.MaxTermEndDate;
            }

            if (model.MaxTermStartDate.HasValue)
            {
                entity.MaxTermStartDate = model.MaxTermStartDate;
            }

            if (model.BasePeriodStartDate.HasValue)
            {
                entity.BasePeriodStartDate = model.BasePeriodStartDate;
            }

            if (model.BasePeriodEndDate.HasValue)
            {
                entity.BasePeriodEndDate = model.BasePeriodEndDate;
            }

            return entity;
        }

        /// <summary>
        /// All three renewal fields are overwritten with the model values, including nulls.
        /// </summary>
        private Entities.Program UpdateRenewal(Entities.Program entity, ProgramModel model, ContractManagerTransactionalScope scope)
        {
            entity.CurrentTermExpiryDate = model.CurrentTermExpiryDate;
            entity.NextNoticeDueBy = model.NextNoticeDueBy;
            entity.ExerciseRequired = model.ExerciseRequired;

            return entity;
        }

        /// <summary>
        /// Each of DUNS, location and CAGE code is loaded by the model's id. A null model reference
        /// or an id of zero clears it on the entity.
        /// </summary>
        private Entities.Program UpdateCorporateIdentifier(Entities.Program entity, ProgramModel model, ContractManagerTransactionalScope scope)
        {
            this.temp = entity.CorporateDuns;
            entity.CorporateDuns = model.CorporateDuns != null && model.CorporateDuns.Id != 0 ? CorporateDuns.Get(model.CorporateDuns.Id) : null;
            this.temp = entity.CorporateLocation;
            entity.CorporateLocation = model.CorporateLocation != null && model.CorporateLocation.Id != 0 ? CorporateLocation.Get(model.CorporateLocation.Id) : null;
            this.temp = entity.CageCode;
            entity.CageCode = model.CageCode != null && model.CageCode.Id != 0 ? CageCode.Get(model.CageCode.Id) : null;

           return entity;
        }

        /// <summary>
        /// Sets the name and phase, then resolves five named lookups by name. An empty or missing
        /// name clears the lookup. A name with no match creates a new active lookup with that name,
        /// which is saved with the program.
        /// </summary>
        private Entities.Program UpdateGeneralInformation(Entities.Program entity, ProgramModel model)
        {
            entity.Name = model.Name;
            // SingleOrDefault returns null for a phase id that does not exist, which clears the
            // phase just as a zero id does.
            entity.ProgramPhaseType = model.Phase!=null && model.Phase.Id != 0 ? Context.Instance.Container.ProgramPhaseTypes.SingleOrDefault(p => p.Id == model.Phase.Id) : null;
            this.temp = entity.AwardingAgency;
            entity.AwardingAgency = string.IsNullOrEmpty(model.AwardingAgency?.Name) ? null : AwardingAgency.Get(model.AwardingAgency.Name) ?? new AwardingAgency { Name = model.AwardingAgency.Name, IsActive=true};
            this.temp = entity.AwardingOffice;
            entity.AwardingOffice = string.IsNullOrEmpty(model.AwardingOffice?.Name) ? null : AwardingOffice.Get(model.AwardingOffice.Name) ?? new AwardingOffice { Name = model.AwardingOffice.Name, IsActive = true };
            this.temp = entity.DepartmentOfRecordsCoordinator;
            entity.DepartmentOfRecordsCoordinator = string.IsNullOrEmpty(model.DepartmentOfRecordsCoordinator?.Name) ? null : DepartmentOfRecordsCoordinator.Get(model.DepartmentOfRecordsCoordinator.Name) ?? new DepartmentOfRecordsCoordinator { Name = model.DepartmentOfRecordsCoordinator.Name, IsActive = true };
            this.temp = entity.PrimeContractor;
            entity.PrimeContractor = string.IsNullOrEmpty(model.PrimeContractor?.Name) ? null : PrimeContractor.Get(model.PrimeContractor.Name) ?? new PrimeContractor { Name = model.PrimeContractor.Name, IsActive = true };
            this.temp = entity.InventoriedBy;
            entity.InventoriedBy = string.IsNullOrEmpty(model.InventoriedBy?.Name) ? null : InventoriedBy.Get(model.InventoriedBy.Name) ?? new InventoriedBy { Name = model.InventoriedBy.Name, IsActive = true };
            return entity;
        }

        /// <summary>
        /// Overwrites the five contract-number fields with the model values. Role is loaded by id,
        /// and a null or zero id clears it.
        /// </summary>
        private Entities.Program UpdateSummaryInformation(Entities.Program entity, ProgramModel model, ContractManagerTransactionalScope scope)
        {
            entity.RfpNumber = model.RfpNumber;
            entity.PrimeContractNumber = model.PrimeContractNumber;
            entity.SubContractNumber = model.SubContractNumber;
            entity.LetterContractNumber = model.LetterContractNumber;
            entity.ContractIdNumber = model.ContractIdNumber;
            this.temp = entity.Role;
            entity.Role = model.Role != null && model.Role.Id != 0 ? Role.Get(model.Role.Id) : null;
            return entity;
        }

        /// <summary>
        /// Keeps the linked contract types equal to the model's set. It adds types the entity lacks
        /// and unlinks those the model does not list. Here the model Ids are contract type ids, not
        /// link-row ids. A null list leaves the links as they are.
        /// </summary>
        private Entities.Program UpdateContractType(Entities.Program entity, ProgramModel model, ContractManagerTransactionalScope scope)
        {
            if (model.ContractTypes != null)
            {
                model.ContractTypes.Where(c => entity.ContractTypes.All(ec => ec.Id != c.Id)).ToList().ForEach(ctype => entity.ContractTypes.Add(Entities.ContractType.Get(ctype.Id)));
                entity.ContractTypes.Where(c => model.ContractTypes.All(ec => ec.Id != c.Id)).ToList().ForEach(ctype => entity.ContractTypes.Remove(Entities.ContractType.Get(ctype.Id)));
            }

            return entity;
        }
        /// <summary>
        /// Syncs performance places in the same way as contract types: the entity's linked set is
        /// made to match the model's ids by adding and removing references. No place records are
        /// created or deleted.
        /// </summary>
        private Entities.Program UpdatePrimaryPlaceOfPerformances(Entities.Program entity, ProgramModel model, ContractManagerTransactionalScope scope)
        {
            if (model.PerformancePlaces != null)
            {
                model.PerformancePlaces.Where(c => entity.PerformancePlaces.All(ec => ec.Id != c.Id)).ToList().ForEach(place => entity.PerformancePlaces.Add(Entities.PerformancePlace.Get(place.Id)));
                entity.PerformancePlaces.Where(c => model.PerformancePlaces.All(ec => ec.Id != c.Id)).ToList().ForEach(place => entity.PerformancePlaces.Remove(Entities.PerformancePlace.Get(place.Id)));
            }

            return entity;
        }
        /// <summary>
        /// Sets award basis and competition from ids in the model, clearing each one when its
        /// reference is null or its id is zero.
        /// </summary>
        private Entities.Program UpdateAwardBasis(Entities.Program entity, ProgramModel model, ContractManagerTransactionalScope scope)
        {
            this.temp = entity.AwardBasi;
            entity.AwardBasi = model.AwardBasis != null && model.AwardBasis.Id != 0 ? AwardBasi.Get(model.AwardBasis.Id) : null;
            this.temp = entity.Competition;
            entity.Competition = model.Competition != null && model.Competition.Id != 0 ? Competition.Get(model.Competition.Id) : null;

            return entity;
        }

        /// <summary>
        /// Adds the model's service offerings that are not yet linked and unlinks those the model
        /// leaves out; a null list makes no change.
        /// </summary>
        private Entities.Program UpdateServiceOfferings(Entities.Program entity, ProgramModel model, ContractManagerTransactionalScope scope)
        {
            if (model.ServiceOfferings != null)
            {
                model.ServiceOfferings.Where(c => entity.ServiceOfferings.All(ec => ec.Id != c.Id)).ToList().ForEach(offering => entity.ServiceOfferings.Add(ServiceOffering.Get(offering.Id)));
                entity.ServiceOfferings.Where(c => model.ServiceOfferings.All(ec => ec.Id != c.Id)).ToList().ForEach(offering => entity.ServiceOfferings.Remove(ServiceOffering.Get(offering.Id)));
            }

            return entity;
        }

        /// <summary>
        /// Applies the four collections shared by create and edit. When the entity is new (Id zero)
        /// it only adds items. Contract types, places and offerings with id zero are skipped, while
        /// every option period is added whatever its Id. Otherwise it performs the same
        /// add-and-remove sync as the section handlers. A null list leaves that collection alone.
        /// </summary>
        private Entities.Program Update(Entities.Program entity, ProgramModel model, ContractManagerTransactionalScope scope)
        {
            if (model.ContractTypes != null)
            {
                if (entity.Id == 0)
                {
                    model.ContractTypes.Where(c => c.Id != 0).ToList().ForEach(ctype => entity.ContractTypes.Add(ContractType.Get(ctype.Id)));
                }
                else
                {
                    model.ContractTypes.Where(c => entity.ContractTypes.All(ec => ec.Id != c.Id)).ToList().ForEach(ctype => entity.ContractTypes.Add(ContractType.Get(ctype.Id)));
                    entity.ContractTypes.Where(c => model.ContractTypes.All(ec => ec.Id != c.Id)).ToList().ForEach(ctype => entity.ContractTypes.Remove(ContractType.Get(ctype.Id)));
                }
            }

            if (model.PerformancePlaces != null)
            {
                if (entity.Id == 0)
                {
                    model.PerformancePlaces.Where(c => c.Id != 0).ToList().ForEach(place => entity.PerformancePlaces.Add(PerformancePlace.Get(place.Id)));
                }
                else
                {
                    model.PerformancePlaces.Where(c => entity.PerformancePlaces.All(ec => ec.Id != c.Id)).ToList().ForEach(place => entity.PerformancePlaces.Add(PerformancePlace.Get(place.Id)));
                    entity.PerformancePlaces.Where(c => model.PerformancePlaces.All(ec => ec.Id != c.Id)).ToList().ForEach(place => entity.PerformancePlaces.Remove(PerformancePlace.Get(place.Id)));
                }
            }

            if (model.ServiceOfferings != null)
            {
                if (entity.Id == 0)
                {
                    model.ServiceOfferings.Where(c => c.Id != 0).ToList().ForEach(offering => entity.ServiceOfferings.Add(ServiceOffering.Get(offering.Id)));
                }
                else
                {
                    model.ServiceOfferings.Where(c => entity.ServiceOfferings.All(ec => ec.Id != c.Id)).ToList().ForEach(offering => entity.ServiceOfferings.Add(ServiceOffering.Get(offering.Id)));
                    entity.ServiceOfferings.Where(c => model.ServiceOfferings.All(ec => ec.Id != c.Id)).ToList().ForEach(offering => entity.ServiceOfferings.Remove(ServiceOffering.Get(offering.Id)));
                }
            }

            if (model.OptionPeriods != null)
            {
                if (entity.Id == 0)
                {
                    model.OptionPeriods.ToList().ForEach(period =>
                    {
                        entity.OptionPeriods.Add(new OptionPeriod { Number = period.Number, StartDate = period.StartDate, EndDate = period.EndDate});
                    });
                }
                else
                {
                    model.OptionPeriods.Where(c => c.Id == 0).ToList().ForEach(period =>
                    {
                        entity.OptionPeriods.Add(new OptionPeriod { Number = period.Number, StartDate = period.StartDate, EndDate = period.EndDate });
                    });
                    entity.OptionPeriods.Where(c => model.OptionPeriods.All(ec => ec.Id != c.Id))
                        .ToList()
                        .ForEach(period => scope.Container.OptionPeriods.Remove(OptionPeriod.Get(period.Id)));
                }
            }

            return entity;
        }

        /// <summary>
        /// Checks that the program exists and is active, clears the "Program" and "Order" cache
        /// entries, and passes the entity to Program.Delete inside the scope before saving. It
        /// returns only the id, after the scope has been disposed.
        /// </summary>
        public GenericIdModel<int> Delete(int id)
        {
            using (var scope = new ContractManagerTransactionalScope(false))
            {
                // An already inactive program counts as not found, so a second delete of the same
                // id throws a RuleViolation.
                var entity = scope.Container.Programs.SingleOrDefault(p => p.Id == id && p.IsActive);
                if (entity == null)
                {
                    throw new RuleViolation("Program not found");
                }

                CacheManager.Remove("Program");
                CacheManager.Remove("Order");
                Entities.Program.Delete(entity, scope);
                scope.Save();
            }

            return new GenericIdModel<int> { Id = id };
        }
    }
}
