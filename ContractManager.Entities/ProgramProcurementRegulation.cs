/*
 * Join row linking one program to one regulation, with free-text notes about that pairing.
 */
namespace ContractManager.Entities
{
    public class ProgramProcurementRegulation
    {
        public int Id { get; set; }
        public int Program_Id { get; set; }
        public int Regulation_Id { get; set; }
        public string Notes { get; set; }
    
        public virtual Program Program { get; set; }
        public virtual Regulation Regulation { get; set; }
    }
}
