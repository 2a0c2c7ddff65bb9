/*
 * Joins a program to a contact under a contact type, holding each foreign key id beside its
 * navigation property.
 */
namespace ContractManager.Entities
{
    public class ProgramContact
    {
        public int Id { get; set; }
        public int Program_Id { get; set; }
        public int Contact_Id { get; set; }
        public int ContactType_Id { get; set; }

        public virtual Contact Contact { get; set; }
        public virtual ContactType ContactType { get; set; }
        public virtual Program Program { get; set; }
    }
}
