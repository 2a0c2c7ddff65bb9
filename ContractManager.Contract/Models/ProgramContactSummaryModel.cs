/*
 * Link record joining a program, a contact and a contact type, each referenced only by id.
 */
using ContractManager.Contract.Common;

namespace ContractManager.Contract.Models
{
    public class ProgramContactSummaryModel
    {
       public GenericIdModel<int> Program { get; set; }
       public GenericIdModel<int> Contact { get; set; }
       public GenericIdModel<int> ContactType { get; set; }
    }
}
