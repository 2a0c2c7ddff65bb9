/*
 * Term lookup linked to programs through TermAndCondition rows, with a static Get by id.
 */
using ContractManager.Entities.Common;
using System.Collections.Generic;
using System.Linq;

namespace ContractManager.Entities
{
    using System.Collections.Generic;

    public class Term
    {
        public static Term Get(int id)
        {
            // Does not check IsActive, and gives null when the id is absent.
            return Context.Instance.Container.Terms.SingleOrDefault(c => c.Id == id);
        }
        public Term()
        {
            this.ProgramTermAndConditions = new HashSet<TermAndCondition>();
        }

        public int Id { get; set; }
        public string Name { get; set; }
        public bool IsActive { get; set; }
        public string TreePosition { get; set; }

        public virtual ICollection<TermAndCondition> ProgramTermAndConditions { get; set; }
    }
}
