/*
 * Lookup entity for places of performance, tied to programs, with a static Get by id.
 */
using ContractManager.Entities.Common;
using System.Collections.Generic;
using System.Linq;

namespace ContractManager.Entities
{
    using System.Collections.Generic;

    public class PerformancePlace
    {
        public static PerformancePlace Get(int id)
        {
            // Returns the row whether or not IsActive is set, and null when no row has this id.
            return Context.Instance.Container.PerformancePlaces.SingleOrDefault(c => c.Id == id);
        }
        public PerformancePlace()
        {
            this.Programs = new HashSet<Program>();
        }

        public int Id { get; set; }
        public string Name { get; set; }
        public bool IsActive { get; set; }
        public string TreePosition { get; set; }
    
        public virtual ICollection<Program> Programs { get; set; }
    }
}
