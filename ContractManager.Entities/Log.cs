/*
 * Audit row that records a change to an entity as old and new value strings, with a message, the
 * creating user and a time.
 */
using System;

namespace ContractManager.Entities
{
    public partial class Log
    {
        public int Id { get; set; }
        public string EntityType { get; set; }
        public string NewValues { get; set; }
        public string OldValues { get; set; }
        public string Message { get; set; }
        public DateTime DateCreated { get; set; }
        /// <summary>
        /// Not nullable, so every log row needs a creating user id.
        /// </summary>
        public int CreatedBy_Id { get; set; }
        public string EntityId { get; set; }

        public virtual User User { get; set; }
    }
}
