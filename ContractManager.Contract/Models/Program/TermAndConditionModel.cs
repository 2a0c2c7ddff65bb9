/*
 * A term entry on a program: a description, an optional date, the linked term lookup, and the
 * program referenced by id.
 */
using ContractManager.Contract.Common;
using System;

namespace ContractManager.Contract.Models.Program
{
    public class TermAndConditionModel : GenericIdModel<int>
    {
        public string Description { get; set; }

        public DateTime? Date { get; set; }
        public TermModel Term { get; set; }
        public GenericIdModel<int> Program { get; set; }
    }
}
