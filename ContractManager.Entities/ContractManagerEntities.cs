/*
 * Defines the Entity Framework context, with one DbSet per entity, and a scope type that gives
 * each unit of work a fresh context. Each ContractManagerTransactionalScope pushes a new context
 * onto the stack at Context.Instance.ContractManagerEntitiesStack. Container and Save act on
 * whichever context is on top, and Dispose pops it, saving first when asked to. Scopes therefore
 * nest and must be disposed in the reverse order of creation, normally through using blocks.
 * Validation failures raised by Save come back as a RuleViolation that carries every error
 * message.
 */
using System;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Data.Entity.Validation;
using System.Linq;
using ContractManager.Entities.Common;
using ContractManager.Utilities.Exceptions;

namespace ContractManager.Entities
{
    public partial class ContractManagerEntities : DbContext
    {
        /// <summary>
        /// The "name=" form makes EF read the connection string named ContractManagerEntities from
        /// configuration and fail if that entry is absent.
        /// </summary>
        public ContractManagerEntities() : base("name=ContractManagerEntities")
        {
        }

        /// <summary>
        /// EF calls this only when it has to build the model from code, so throwing makes any such
        /// attempt fail at once instead of inferring a schema.
        /// </summary>
        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            throw new UnintentionalCodeFirstException();
        }
        /// <summary>
        /// One DbSet per mapped entity; the static Get helpers on the entity classes query sets of
        /// these names through Context.Instance.Container.
        /// </summary>
        public virtual DbSet<Contact> Contacts { get; set; }
        public virtual DbSet<ProgramPhaseType> ProgramPhaseTypes { get; set; }
        public virtual DbSet<Program> Programs { get; set; }
        public virtual DbSet<UserType> UserTypes { get; set; }
        public virtual DbSet<User> Users { get; set; }
        public virtual DbSet<ProgramOwner> ProgramOwners { get; set; }
        public virtual DbSet<ProgramRole> ProgramRoles { get; set; }
        public virtual DbSet<OrderModification> OrderModifications { get; set; }
        public virtual DbSet<Order> Orders { get; set; }
        public virtual DbSet<OrderScope> OrderScopes { get; set; }
        public virtual DbSet<OrderType> OrderTypes { get; set; }
        public virtual DbSet<ProgramFolder> ProgramFolders { get; set; }
        public virtual DbSet<AffiliatedProgram> AffiliatedPrograms { get; set; }
        public virtual DbSet<AffiliationType> AffiliationTypes { get; set; }
        public virtual DbSet<OptionPeriod> OptionPeriods { get; set; }
        public virtual DbSet<ProgramProcurementRegulation> ProgramProcurementRegulations { get; set; }
        public virtual DbSet<Regulation> Regulations { get; set; }
        public virtual DbSet<AwardBasi> AwardBasis { get; set; }
        public virtual DbSet<ContractType> ContractTypes { get; set; }
        public virtual DbSet<PerformancePlace> PerformancePlaces { get; set; }
        public virtual DbSet<ServiceOffering> ServiceOfferings { get; set; }
        public virtual DbSet<Document> Documents { get; set; }
        public virtual DbSet<ChangeMade> ChangeMades { get; set; }
        public virtual DbSet<CageCode> CageCodes { get; set; }
        public virtual DbSet<Competition> Competitions { get; set; }
        public virtual DbSet<CorporateDuns> CorporateDunses { get; set; }
        public virtual DbSet<CorporateLocation> CorporateLocations { get; set; }
        public virtual DbSet<ChangeType> ChangeTypes { get; set; }
        public virtual DbSet<Role> Roles { get; set; }
        public virtual DbSet<ContractMod> ContractMods { get; set; }
        public virtual DbSet<ContractOrdering> ContractOrderings { get; set; }
        public virtual DbSet<TermAndCondition> TermAndConditions { get; set; }
        public virtual DbSet<Term> Terms { get; set; }
        public virtual DbSet<ProgramHistory> ProgramHistories { get; set; }
        public virtual DbSet<Log> Logs { get; set; }
        public virtual DbSet<Address> Addresses { get; set; }
        public virtual DbSet<Country> Countries { get; set; }
        public virtual DbSet<PrimeContractor> PrimeContractors { get; set; }
        public virtual DbSet<InventoriedBy> InventoriedBies { get; set; }
        public virtual DbSet<AwardingAgency> AwardingAgencies { get; set; }
        public virtual DbSet<AwardingOffice> AwardingOffices { get; set; }
        public virtual DbSet<DepartmentOfRecordsCoordinator> DepartmentOfRecordsCoordinators { get; set; }
        public virtual DbSet<ProgramContact> ProgramContacts { get; set; }
        public virtual DbSet<ContactType> ContactTypes { get; set; }
    }

    /// <summary>
    /// Unit-of-work handle: constructing it makes a new context current, and disposing it retires
    /// that context.
    /// </summary>
    public sealed class ContractManagerTransactionalScope : IDisposable
    {
        /// <summary>
        /// When true, Dispose calls SaveChanges before disposing the context; when false, any
        /// change not written by an explicit Save is dropped with the context.
        /// </summary>
        private readonly bool _autoSave;

        public ContractManagerTransactionalScope(bool autoSave = false)
        {
            _autoSave = autoSave;
            // Pushing instead of replacing lets an inner scope work on its own context, while the
            // outer scope's context and its pending changes wait untouched underneath.
            Context.Instance.ContractManagerEntitiesStack.Value.Push(new ContractManagerEntities());
        }

        /// <summary>
        /// Peek returns the top of the stack. That is this scope's context only while no inner
        /// scope is open; inside a nested scope it returns the inner one.
        /// </summary>
        public ContractManagerEntities Container
        {
            get
            {
                return Context.Instance.ContractManagerEntitiesStack.Value.Peek();
            }
        }
        /// <summary>
        /// Pops the scope's context, saves it when autoSave is set, and disposes it.
        /// </summary>
        public void Dispose()
        {
            // If SaveChanges throws, the context has already left the stack and is still disposed.
            using (var container = Context.Instance.ContractManagerEntitiesStack.Value.Pop())
            {
                // Pop removes whatever context is on top, so disposing an outer scope before an
                // inner one would pop, save and dispose the inner scope's context instead.
                if (_autoSave)
                {
                    // An exception from SaveChanges escapes Dispose, so it can replace an
                    // exception already leaving the using block.
                    container.SaveChanges();
                }
            }
        }

        /// <summary>
        /// Returns the number of state entries SaveChanges wrote for the top context. Only entity
        /// validation errors are translated; any other exception propagates unchanged.
        /// </summary>
        public int Save()
        {
            try
            {
                return Context.Instance.ContractManagerEntitiesStack.Value.Peek().SaveChanges();
            }
            catch (DbEntityValidationException ex)
            {                
                // Every error of every invalid entity is folded into one string as message, colon,
                // property name, with nothing between errors. For example, "Required" on Name plus
                // "Too long" on Fax give "Required:NameToo long:Fax". The caught exception is not
                // passed to RuleViolation.
                throw new RuleViolation(ex.EntityValidationErrors.Aggregate("", (allErrors, dbEntityValidationResult) => dbEntityValidationResult.ValidationErrors.Aggregate(allErrors, (errorsSoFar, dbValidationError) => errorsSoFar + dbValidationError.ErrorMessage + ":" + dbValidationError.PropertyName)));                
            }
        }

    }
}
