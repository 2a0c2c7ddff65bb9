/*
 * Data class for a stored document, holding its name, URL, size in kilobytes, creation details and
 * an active flag, and tied to one folder and one program.
 */
using System;

namespace ContractManager.Entities
{
    public partial class Document
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Url { get; set; }
        
        public decimal SizeInKb { get; set; }
        public int Folder_Id { get; set; }
        public int Program_Id { get; set; }
        /// <summary>
        /// Nullable, unlike Folder_Id and Program_Id, so a document may have no recorded creator.
        /// </summary>
        public int? CreatedById { get; set; }
        public DateTime DateCreated { get; set; }
        public string TypeId { get; set; }
        public bool IsActive { get; set; }
        public string DocType { get; set; }

        /// <summary>
        /// CreatedBy is a User, while ProgramFolder and Program follow the required folder and
        /// program ids.
        /// </summary>
        public virtual User CreatedBy { get; set; }
        public virtual ProgramFolder ProgramFolder { get; set; }               
        public virtual Program Program { get; set; }
    }
}
