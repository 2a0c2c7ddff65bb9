/*
 * A contract modification record tied to a program by id only: its number, an optional effective
 * date, comments, one change type and a list of changes made.
 */
using ContractManager.Contract.Common;
using System;
using System.Collections.Generic;

namespace ContractManager.Contract.Models.Program
{
    public class ContractModModel : GenericIdModel<int>
    {
        public string ContractModNumber { get; set; }
        public DateTime? EffectiveDate { get; set; }
        public string Comments { get; set; }
        public ChangeTypeModel ChangeType { get; set; }
        public IList<ChangeMadeModel> ChangeMades { get; set; }
        public GenericIdModel<int> Program { get; set; }
    }
}
