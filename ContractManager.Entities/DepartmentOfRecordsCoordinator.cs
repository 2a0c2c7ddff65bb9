/*
 * Lookup entity for records coordinators, linked to their programs, with a static fetch by name
 * that only considers active rows.
 */
using System.Collections.Generic;
using System.Linq;
using ContractManager.Entities.Common;

namespace ContractManager.Entities
{
    public partial class DepartmentOfRecordsCoordinator
    {
        public DepartmentOfRecordsCoordinator()
        {
            Programs = new HashSet<Program>();
        }

        public int Id { get; set; }
        public string Name { get; set; }
        public bool IsActive { get; set; }

        public virtual ICollection<Program> Programs { get; set; }

        public static DepartmentOfRecordsCoordinator Get(string name)
        {
            // Both sides are lowered before the comparison, so case is ignored, and inactive rows
            // are skipped. It returns null on no match and throws if two active names differ only
            // in case.
            return Context.Instance.Container.DepartmentOfRecordsCoordinators.SingleOrDefault(i => i.IsActive && i.Name.ToLower().Equals(name.ToLower()));
        }
    }
}
