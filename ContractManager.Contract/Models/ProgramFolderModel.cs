/*
 * A named folder of documents under a program. Folders nests child folders, while ParentId is a
 * non-nullable int, so a root folder still carries a value, 0 by default.
 */
using ContractManager.Contract.Common;
using System.Collections.Generic;

namespace ContractManager.Contract.Models
{
    public class ProgramFolderModel : GenericIdAndNameModel<int>
    {
        public GenericIdModel<int> Program { get; set; }
        public IList<DocumentModel> Documents { get; set; }
        public IList<ProgramFolderModel> Folders { get; set; }
        public int ParentId { get; set; }
    }
}
