/*
 * Free-text history entry for one program, recording who created and last changed it and when. All
 * of its ids and dates are required values.
 */
namespace ContractManager.Entities
{
	using System;
	
    public class ProgramHistory
    {
        public int Id { get; set; }
        public string Discription { get; set; }
        public System.DateTime DateCreated { get; set; }
        public System.DateTime DateModified { get; set; }
        public int CreatedBy_Id { get; set; }
        public int ModifiedBy_Id { get; set; }
        public int Program_Id { get; set; }
    
        public virtual User CreatedBy { get; set; }
        public virtual User ModifiedBy { get; set; }
        public virtual Program Program { get; set; }
    }
}
