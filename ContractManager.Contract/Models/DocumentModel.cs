/*
 * A stored document: id and name plus a URL, a type string, its size in kilobytes, raw content
 * bytes, creation time and the folder that holds it.
 */
using ContractManager.Contract.Common;
using System;

namespace ContractManager.Contract.Models
{
    public class DocumentModel : GenericIdAndNameModel<int>
    {
        public String Url { get; set; }
        public String DocType { get; set; }
        public decimal SizeInKb { get; set; }
        public byte[] Data { get; set; }
        public DateTime DateCreated { get; set; }
        public virtual ProgramFolderModel Folder { get; set; }
    }
}
