/*
 * Service offering lookup tied to programs, with a static Get by id.
 */
using ContractManager.Entities.Common;
using System.Collections.Generic;
using System.Linq;

namespace ContractManager.Entities
{
    using System.Collections.Generic;

    public class ServiceOffering
    {
        public static ServiceOffering Get(int id)
        {
            // Returns inactive offerings too, and null when no row has this id.
            return Context.Instance.Container.ServiceOfferings.SingleOrDefault(c => c.Id == id);
        }
        public ServiceOffering()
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
