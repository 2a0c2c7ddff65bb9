/*
 * Folder tree under a program. A folder either points at its program directly or reaches it
 * through its chain of parents, and it holds documents and child folders. Get(int) returns a
 * folder only when both the folder and its owning program are active. Get(int, string) looks up a
 * top-level folder by name. Deactivate soft-deletes a folder together with its whole subtree.
 */
using ContractManager.Entities.Common;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ContractManager.Entities
{
    using System;
    using System.Collections.Generic;

    public class ProgramFolder
    {
        public static ProgramFolder Get(int id)
        {
            var folder = Context.Instance.Container.ProgramFolders.SingleOrDefault(c => c.Id == id && c.IsActive);
            if (folder == null) return null;

            // GetProgram walks up the parents. If the owning program is deactivated, the folder
            // counts as not found even though the folder itself is still active.
            var program = GetProgram(folder);
            if (!program.IsActive)
            {
                return null;
            }
            return folder;
        }
        public static ProgramFolder Get(int programId,string name)
        {
            // Only root folders (Parent_Id null) match, and names compare case-insensitively, so
            // this never returns a subfolder with the same name.
            return Context.Instance.Container.ProgramFolders.SingleOrDefault(c => c.Program_Id == programId && c.IsActive &&c.Parent_Id==null && c.Name.ToLower().Equals(name.ToLower()));
        }

        /// <summary>
        /// Climbs Parent links until it reaches a folder with Program set. For example, with C
        /// under B under A, where only A has Program P, this moves twice and returns P. The caller
        /// must pass a folder whose chain reaches a folder with Program set.
        /// </summary>
        public static Program GetProgram(ProgramFolder folder)
        {
            while (true)
            {
                if (folder.Program != null) break;
                else
                {
                    folder = folder.Parent;
                }
            }

            return folder.Program;
        }

        /// <summary>
        /// Marks the folder and its documents inactive, then recurses into every child, active or
        /// not. scope.Save runs only at folders with no children, so a tree with three leaf folders
        /// saves three times and a childless folder saves once.
        /// </summary>
        public static void Deactivate(ProgramFolder entity, ContractManagerTransactionalScope scope)
        {
            entity.IsActive = false;

            foreach (var doc in entity.Documents)
                doc.IsActive = false;

            if (entity.Childrens == null || !entity.Childrens.Any())
            {
                scope.Save();
                return;
            }
            foreach (var item in entity.Childrens)
            {
                Deactivate(item, scope);
            }
        }

        public ProgramFolder()
        {
            this.Documents = new HashSet<Document>();
            this.Childrens = new HashSet<ProgramFolder>();
        }
    
        public int Id { get; set; }
        public string Name { get; set; }
        public Nullable<int> Program_Id { get; set; }
        public Nullable<int> CreatedById { get; set; }
        public Nullable<System.DateTime> DateCreated { get; set; }
        public Nullable<int> ModifiedById { get; set; }
        public Nullable<System.DateTime> DateModified { get; set; }
        public Nullable<int> Parent_Id { get; set; }
        public bool IsActive { get; set; }
    
        public virtual Program Program { get; set; }
        public virtual User CreatedBy { get; set; }
        public virtual User ModifiedBy { get; set; }
        public virtual ICollection<Document> Documents { get; set; }
        public virtual ICollection<ProgramFolder> Childrens { get; set; }
        public virtual ProgramFolder Parent { get; set; }
    }
}
