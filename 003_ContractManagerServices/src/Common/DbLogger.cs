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
                // An explicit id wins. Otherwise it reads a property named exactly "id"; if none
                // exists, the id becomes an empty string.
                var entityId = id ?? Convert.ToString(newValues.GetType().GetProperty("id")?.GetValue(newValues, null));

                // The base type name is used first, because tracked entity proxies derive from the
                // real entity class.
                var log = new Log
                {
                    EntityId = entityId,
                    EntityType = newValues.GetType().BaseType?.Name ?? newValues.GetType().Name,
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
