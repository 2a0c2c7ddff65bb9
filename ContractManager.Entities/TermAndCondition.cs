/*
 * Dated term-and-condition entry on one program. The Term link is optional, while the program id
 * is required.
 */
namespace ContractManager.Entities
{
	using System;
	
    public class TermAndCondition
    {
        public int Id { get; set; }
        public Nullable<int> Term_Id { get; set; }
        public Nullable<System.DateTime> Date { get; set; }
        public string Description { get; set; }
        public int Program_Id { get; set; }
    
        public virtual Program Program { get; set; }
        public virtual Term Term { get; set; }
    }
}
