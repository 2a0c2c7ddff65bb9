/*
 * Links one user to one program under a program role, with optional assigned and unassigned dates
 * and an IsActive flag. All three ids are required.
 */
namespace ContractManager.Entities
{
	using System;
	
    public class ProgramOwner
    {
        public int Id { get; set; }
        public int User_Id { get; set; }
        public int Program_Id { get; set; }
        public int ProgramRole_Id { get; set; }
        public Nullable<System.DateTime> AssignedOn { get; set; }
        public Nullable<System.DateTime> UnAssignedOn { get; set; }
        public bool IsActive { get; set; }
    
        public virtual Program Program { get; set; }
        public virtual ProgramRole ProgramRole { get; set; }
        public virtual User User { get; set; }
    }
}
