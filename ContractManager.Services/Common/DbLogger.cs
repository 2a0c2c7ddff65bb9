using ContractManager.Entities;
using ContractManager.Entities.Common;
using ContractManager.Utilities.Common;
using ContractManager.Utilities.Utilities;
using System;

namespace ContractManager.Services.Common
{
    public class DbLogger
    {
        /// <summary>
        /// Writes one audit row per change. Any failure is logged and swallowed, so auditing never
        /// interrupts the caller.
        /// </summary>
        public static void Log(object newValues, object oldValues = null, string id = null)
        {
            try
            {
                // An explicit id wins. Otherwise it reads the entity's "Id" property; if none
                // exists, the id becomes an empty string.
                var entityId = id ?? Convert.ToString(newValues.GetType().GetProperty("Id")?.GetValue(newValues, null));

                // GetObjectType gives the real entity class for a tracked entity proxy and the
                // type itself otherwise.
                var log = new Log
                {
                    EntityId = entityId,
                    EntityType = System.Data.Entity.Core.Objects.ObjectContext.GetObjectType(newValues.GetType()).Name,
                    DateCreated = DateTime.UtcNow,
                    OldValues = CustomJsonSerializer.SerializeObject(oldValues),
                    NewValues = CustomJsonSerializer.SerializeObject(newValues),
                    User = User.Get(Context.Instance.CurrentUser.Id)
                };

                Context.Instance.Container.Logs.Add(log);
                Context.Instance.Container.SaveChanges();
            }
            catch (Exception ex)
            {
                LogingUtil.Error(typeof(DbLogger).FullName, ex, "Default");
            }

        }
    }
}
