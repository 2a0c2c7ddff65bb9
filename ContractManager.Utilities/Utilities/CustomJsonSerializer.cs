using System;
using System.Collections.Generic;
using System.Reflection;
using Newtonsoft.Json;

namespace ContractManager.Utilities.Utilities
{
    public static class CustomJsonSerializer
    {
        /// <summary>
        /// JSON of the object's own scalar values (numbers, text, dates, GUIDs, enums and their
        /// nullable forms). Navigation properties and collections are never read, so no lazy
        /// loading starts and no cycle is followed. Null gives null.
        /// </summary>
        public static string SerializeObject(object value)
        {
            if (value == null)
            {
                return null;
            }

            var values = new Dictionary<string, object>();
            foreach (var property in value.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (property.GetIndexParameters().Length == 0 && IsScalar(property.PropertyType))
                {
                    values[property.Name] = property.GetValue(value, null);
                }
            }
            return JsonConvert.SerializeObject(values);
        }

        private static bool IsScalar(Type type)
        {
            type = Nullable.GetUnderlyingType(type) ?? type;
            return type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal)
                   || type == typeof(DateTime) || type == typeof(DateTimeOffset) || type == typeof(TimeSpan)
                   || type == typeof(Guid);
        }
    }
}
