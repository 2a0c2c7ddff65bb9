/*
 * Central contract program record that ties together orders, folders, option periods, regulations,
 * terms, documents, history and many lookup values through nullable id columns and navigation
 * properties. Two Get overloads find a program by id or by active name. Delete soft-deletes a
 * program by cascading to its orders and folders before it clears the program's own IsActive flag.
 * The constructor gives every collection an empty set, so a new program can be filled before it is
 * stored.
 */
using ContractManager.Entities.Common;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ContractManager.Entities
{
    using System;
    using System.Collections.Generic;

    public class Program
    {
        /// <summary>
        /// Does not check IsActive, so inactive programs come back too, unlike Get(string).
        /// </summary>
        public static Program Get(int id)
        {
            return Context.Instance.Container.Programs.SingleOrDefault(c => c.Id == id);
        }
        /// <summary>
        /// Ignores case in the name and skips inactive programs. If two active programs have names
        /// that differ only in case, SingleOrDefault throws.
        /// </summary>
        public static Program Get(string name)
        {
            return Context.Instance.Container.Programs.SingleOrDefault(c => c.Name.ToLower().Equals(name.ToLower()) && c.IsActive);
        }
        /// <summary>
        /// Soft delete in three steps. Each order goes through Order.Delete. Each folder goes
        /// through ProgramFolder.Deactivate, which also deactivates that folder's documents and
        /// subfolders and calls scope.Save at every folder with no children. Last, the program
        /// itself is marked inactive. That flag is set after every save made inside this method, so
        /// the caller must save the scope to keep it.
        /// </summary>
        public static void Delete(Program entity, ContractManagerTransactionalScope scope)
        {
            foreach (var item in entity.Orders)
            {
                Entities.Order.Delete(item, scope);
            }
            foreach (var item in entity.ProgramFolders)
            {
                Entities.ProgramFolder.Deactivate(item, scope);
            }

            entity.IsActive = false;
        }
        /// <summary>
        /// Sets all 16 collections to empty sets, so no navigation collection is null on a new
        /// program.
        /// </summary>
        public Program()
        {
            this.ProgramOwners = new HashSet<ProgramOwner>();
            this.Orders = new HashSet<Order>();
            this.ProgramFolders = new HashSet<ProgramFolder>();
            this.AffiliatedToPrograms = new HashSet<AffiliatedProgram>();
            this.AffiliatedPrograms = new HashSet<AffiliatedProgram>();
            this.OptionPeriods = new HashSet<OptionPeriod>();
            this.ProgramProcurementRegulations = new HashSet<ProgramProcurementRegulation>();
            this.ContractTypes = new HashSet<ContractType>();
            this.PerformancePlaces = new HashSet<PerformancePlace>();
            this.ServiceOfferings = new HashSet<ServiceOffering>();
            this.Documents = new HashSet<Document>();
            this.ContractMods = new HashSet<ContractMod>();
            this.ContractMods1 = new HashSet<ContractMod>();
            this.ContractMods2 = new HashSet<ContractMod>();
            this.ProgramTermAndConditions = new HashSet<TermAndCondition>();
            this.ProgramHistories = new HashSet<ProgramHistory>();
        }
    
        public int Id { get; set; }
        public string Name { get; set; }
        public Nullable<System.DateTime> StartDate { get; set; }
        public Nullable<System.DateTime> EndDate { get; set; }
        public Nullable<System.DateTime> AwardDate { get; set; }
        public Nullable<System.DateTime> DateModified { get; set; }
        /// <summary>
        /// Non-nullable, so a program never given a creation date holds DateTime.MinValue.
        /// </summary>
        public System.DateTime DateCreated { get; set; }
        public Nullable<int> CreatedBy_Id { get; set; }
        public Nullable<int> ModifiedBy_Id { get; set; }
        /// <summary>
        /// Delete does not touch this date; it only clears IsActive.
        /// </summary>
        public Nullable<System.DateTime> DisabledOn { get; set; }
        public Nullable<System.DateTime> CurrentTermExpiryDate { get; set; }
        public Nullable<System.DateTime> NextNoticeDueBy { get; set; }
        public string ExerciseRequired { get; set; }
        public Nullable<System.DateTime> MaxTermStartDate { get; set; }
        public Nullable<System.DateTime> MaxTermEndDate { get; set; }
        public Nullable<System.DateTime> BasePeriodStartDate { get; set; }
        public Nullable<System.DateTime> BasePeriodEndDate { get; set; }
        public Nullable<int> AwardBasis_Id { get; set; }
        /// <summary>
        /// False on a new instance. Get(string) and ProgramFolder.Get treat a program with this
        /// false as not found.
        /// </summary>
        public bool IsActive { get; set; }
        public string ProgramNumber { get; set; }
        public Nullable<int> CorporateLocation_Id { get; set; }
        public Nullable<int> CorporateDuns_Id { get; set; }
        public Nullable<int> Competition_Id { get; set; }
        public Nullable<int> CageCode_Id { get; set; }
        public string LetterContractNumber { get; set; }
        public string RfpNumber { get; set; }
        public string SubContractNumber { get; set; }
        public string PrimeContractNumber { get; set; }
        public Nullable<int> Role_id { get; set; }
        public Nullable<System.DateTime> ShowCauseCureNoticeDate { get; set; }
        public Nullable<bool> ShowCauseCureNotice { get; set; }
        public string Actions { get; set; }
        public Nullable<int> ContractOrdering_Id { get; set; }
        public string ResponsibilityCenter { get; set; }
        public string SpecialBillingProvisions { get; set; }
        public string AuthorizedUsers { get; set; }
        public Nullable<decimal> OriginalEstimatedLifeCycleContractValue { get; set; }
        public Nullable<decimal> CurrentObligatedFunds { get; set; }
        public Nullable<decimal> CurrentEstimatedLifeCycleContractValue { get; set; }
        public string ContractIdNumber { get; set; }
        public Nullable<int> ProgramPhaseType_Id { get; set; }
        public Nullable<int> PaymentOffice_Id { get; set; }
        public Nullable<int> PrimeContractor_Id { get; set; }
        public Nullable<int> AwardingAgency_Id { get; set; }
        public Nullable<int> AwardingOffice_Id { get; set; }
        public Nullable<int> DepartmentOfRecordsCoordinator_Id { get; set; }
        public Nullable<int> InventoriedBy_Id { get; set; }
    
        public virtual User CreatedByUser { get; set; }
        public virtual User ModifiedByUSer { get; set; }
        public virtual ICollection<ProgramOwner> ProgramOwners { get; set; }
        /// <summary>
        /// Delete walks this set and passes each order to Order.Delete.
        /// </summary>
        public virtual ICollection<Order> Orders { get; set; }
        /// <summary>
        /// Delete runs ProgramFolder.Deactivate on each folder here, which also covers that
        /// folder's subfolders and documents.
        /// </summary>
        public virtual ICollection<ProgramFolder> ProgramFolders { get; set; }
        public virtual ICollection<AffiliatedProgram> AffiliatedToPrograms { get; set; }
        public virtual ICollection<AffiliatedProgram> AffiliatedPrograms { get; set; }
        public virtual ICollection<OptionPeriod> OptionPeriods { get; set; }
        public virtual ICollection<ProgramProcurementRegulation> ProgramProcurementRegulations { get; set; }
        public virtual ICollection<ContractType> ContractTypes { get; set; }
        public virtual ICollection<PerformancePlace> PerformancePlaces { get; set; }
        public virtual ICollection<ServiceOffering> ServiceOfferings { get; set; }
        public virtual ICollection<Document> Documents { get; set; }
        public virtual AwardBasi AwardBasi { get; set; }
        public virtual CageCode CageCode { get; set; }
        public virtual Competition Competition { get; set; }
        public virtual CorporateDuns CorporateDuns { get; set; }
        public virtual CorporateLocation CorporateLocation { get; set; }
        public virtual Role Role { get; set; }
        /// <summary>
        /// Three separate ContractMod collections, each holding a different relation to
        /// ContractMod. The numbered names do not tell which is which.
        /// </summary>
        public virtual ICollection<ContractMod> ContractMods { get; set; }
        public virtual ICollection<ContractMod> ContractMods1 { get; set; }
        public virtual ICollection<ContractMod> ContractMods2 { get; set; }
        public virtual ContractOrdering ContractOrdering { get; set; }
        public virtual ICollection<TermAndCondition> ProgramTermAndConditions { get; set; }
        public virtual ICollection<ProgramHistory> ProgramHistories { get; set; }
        public virtual ProgramPhaseType ProgramPhaseType { get; set; }
        public virtual Contact PaymentOffice { get; set; }
        public virtual PrimeContractor PrimeContractor { get; set; }
        public virtual AwardingAgency AwardingAgency { get; set; }
        public virtual AwardingOffice AwardingOffice { get; set; }
        public virtual DepartmentOfRecordsCoordinator DepartmentOfRecordsCoordinator { get; set; }
        public virtual InventoriedBy InventoriedBy { get; set; }
    }
}
