/*
 * Lookup entity for CAGE codes, linked to the programs that carry each one, with a static fetch by
 * id through the shared context.
 */
using System.Collections.Generic;
using System.Linq;
using ContractManager.Entities.Common;

namespace ContractManager.Entities
{
    public partial class CageCode
    {
        public CageCode()
        {
            Programs = new HashSet<Program>();
        }

        public int Id { get; set; }
        public string Name { get; set; }
        public bool IsActive { get; set; }
        public string TreePosition { get; set; }

        public virtual ICollection<Program> Programs { get; set; }

        public static CageCode Get(int id)
        {
            // Returns null when no row has this id; SingleOrDefault throws if more than one does.
            return Context.Instance.Container.CageCodes.SingleOrDefault(c => c.Id == id);
        }
    }
}
