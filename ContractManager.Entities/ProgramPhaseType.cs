/*
 * Phase-type lookup for programs. The constructor starts Programs as an empty set so it is never
 * null on a new instance.
 */
namespace ContractManager.Entities
{
	using System.Collections.Generic;
	
    public class ProgramPhaseType
    {
        public ProgramPhaseType()
        {
            this.Programs = new HashSet<Program>();
        }
    
        public int Id { get; set; }
        public string Name { get; set; }
    
        public virtual ICollection<Program> Programs { get; set; }
    }
}
