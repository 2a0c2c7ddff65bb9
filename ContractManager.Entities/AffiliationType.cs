/*
 * Lookup entity for kinds of program affiliation. It holds the AffiliatedProgram links that use
 * each kind and offers a static fetch by id through the shared context.
 */
using System.Collections.Generic;
using System.Linq;
using ContractManager.Entities.Common;

namespace ContractManager.Entities
{
    public partial class AffiliationType
    {
        public AffiliationType()
        {
            AffiliatedPrograms = new HashSet<AffiliatedProgram>();
        }

        public int Id { get; set; }
        public string Name { get; set; }
        public bool IsActive { get; set; }
        public string TreePosition { get; set; }

        public virtual ICollection<AffiliatedProgram> AffiliatedPrograms { get; set; }

        public static AffiliationType Get(int id)
        {
            // SingleOrDefault returns null when no row has this id and throws if more than one
            // does.
            return Context.Instance.Container.AffiliationTypes.SingleOrDefault(c => c.Id == id);
        }
    }
}
