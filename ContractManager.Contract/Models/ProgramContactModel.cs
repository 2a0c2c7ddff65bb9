/*
 * Associates a program, held only as a GenericIdModel<int>, with a contact and its contact type.
 */
using ContractManager.Contract.Common;

namespace ContractManager.Contract.Models
{
    public class ProgramContactModel
    {
        public int Id { get; set; }

        public GenericIdModel<int> Program { get; set; }

        public ContactModel Contact { get; set; }

        public ContactTypeModel ContactType { get; set; }
    }
}
