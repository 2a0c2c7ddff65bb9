/*
 * Entity for one modification to a program's contract, holding a mod number, comments, an optional
 * effective date and change type, and the ChangeMade entries it records.
 */
using System;
using System.Collections.Generic;

namespace ContractManager.Entities
{
    public partial class ContractMod
    {
        public ContractMod()
        {
            // The set starts empty so ChangeMade entries can be added to a new mod before it is
            // saved.
            ChangeMades = new HashSet<ChangeMade>();
        }

        public int Id { get; set; }
        public string ContractModNumber { get; set; }
        public string Comments { get; set; }
        public DateTime? EffectiveDate { get; set; }
        public int? ChangeType_Id { get; set; }
        /// <summary>
        /// Non-nullable, so every mod carries a program id, unlike ChangeType_Id, which may be
        /// empty.
        /// </summary>
        public int Program_Id { get; set; }
        public string TreePosition { get; set; }

        public virtual ChangeType ChangeType { get; set; }
        public virtual Program Program { get; set; }
        public virtual ICollection<ChangeMade> ChangeMades { get; set; }
    }
}
