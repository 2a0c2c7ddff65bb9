/*
 * Extends ProgramModel with terms and conditions, an order and an order modification named as
 * recent, an IfSubContract string, and four non-nullable decimal amounts that read zero until set.
 */
using ContractManager.Contract.Models.Program;
using System.Collections.Generic;

namespace ContractManager.Contract.Models
{
    public class ProgramPdfModel : ProgramModel
    {
        public IList<TermAndConditionModel> TermAndConditions { get; set; }
        public OrderModificationModel RecentOrderModification { get; set; }
        public OrderModel RecentOrder { get; set; }

        public string IfSubContract { get; set; }

        public decimal EstimatedCost { get; set; }

        public decimal EstimatedFee { get; set; }

        public decimal EstimatedFixed { get; set; }

        public decimal TotalPrice { get; set; }
       
    }
}
