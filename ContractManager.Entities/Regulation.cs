/*
 * Regulation lookup entity, linked to programs through ProgramProcurementRegulation rows, with a
 * static Get by id.
 */
using ContractManager.Entities.Common;
using System.Collections.Generic;
using System.Linq;

namespace ContractManager.Entities
{
    using System.Collections.Generic;

    public class Regulation
    {
        public static Regulation Get(int id)
        {
            // Returns the row even when IsActive is false, and null when the id is absent.
            return Context.Instance.Container.Regulations.SingleOrDefault(c => c.Id == id);
        }
        public Regulation()
        {
            this.ProgramProcurementRegulations = new HashSet<ProgramProcurementRegulation>();
        }

        public int Id { get; set; }
        public string Name { get; set; }
        public bool IsActive { get; set; }
        public string TreePosition { get; set; }
        public string TextClass { get; set; }

        public virtual ICollection<ProgramProcurementRegulation> ProgramProcurementRegulations { get; set; }
    }
}
