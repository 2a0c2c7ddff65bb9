/*
 * Option period of a program, holding a number and optional start and end dates, with a static
 * fetch by id.
 */
using System;
using System.Linq;
using ContractManager.Entities.Common;

namespace ContractManager.Entities
{
    public partial class OptionPeriod
    {
        public int Id { get; set; }
        public string Number { get; set; }
        /// <summary>
        /// Either date may be null, so an open-ended or undated period can be stored.
        /// </summary>
        public DateTime? StartDate { get; set; }
        public DateTime? EndDate { get; set; }
        public int Program_Id { get; set; }
        public virtual Program Program { get; set; }

        public static OptionPeriod Get(int id)
        {
            // Returns null for an unknown id, and throws if more than one row matches.
            return Context.Instance.Container.OptionPeriods.SingleOrDefault(c => c.Id == id);
        }
    }
}
