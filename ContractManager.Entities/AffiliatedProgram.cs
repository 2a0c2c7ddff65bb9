/*
 * Link record that joins one Program to another through Program_Id and AffilatedProgram_Id, tagged
 * with the AffiliationType that names the kind of link.
 */
namespace ContractManager.Entities
{
    public class AffiliatedProgram
    {
        public int Id { get; set; }
        public int Program_Id { get; set; }
        public int AffilatedProgram_Id { get; set; }
        public int AffiliationType_Id { get; set; }

        public virtual Program AffiliatedToProgram { get; set; }
        public virtual AffiliationType AffiliationType { get; set; }
        public virtual Program Program { get; set; }
    }
}
