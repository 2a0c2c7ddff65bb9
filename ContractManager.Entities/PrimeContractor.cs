/*
 * Prime contractor record linked to its programs. Get finds one by name.
 */
using ContractManager.Entities.Common;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ContractManager.Entities
{
    using System;
    using System.Collections.Generic;

    public class PrimeContractor
    {
        public static PrimeContractor Get(string name)
        {
            // Matches only active rows and ignores case. SingleOrDefault throws if two active
            // contractors have names that differ only in case, and gives null when none matches.
            return Context.Instance.Container.PrimeContractors.SingleOrDefault(i => i.IsActive &&  i.Name.ToLower().Equals(name.ToLower()));
        }

        public PrimeContractor()
        {
            this.Programs = new HashSet<Program>();
        }
    
        public int Id { get; set; }
        public string Name { get; set; }
        public bool IsActive { get; set; }
    
        public virtual ICollection<Program> Programs { get; set; }
    }
}
