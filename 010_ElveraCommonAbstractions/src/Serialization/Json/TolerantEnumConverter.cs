using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Reflection;


namespace Elvera.Common.Serialization.Json
{
    /// <summary>
    /// Converts enum names into corresponding objects, taking into account attribute "EnumDefault", if enum value is not found.
    /// </summary>
    public class TolerantEnumConverter : StringEnumConverter
    {
        /// <summary>
        /// The default value per enum type is cached here, and so is a null result for enums
        /// without one, so reflection runs once per type.
        /// </summary>
        private static readonly ConcurrentDictionary<Type, object> _defaultValues = new ConcurrentDictionary<Type, object>();


        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            try
            {
                // Known names and values parse normally; only a serialization failure falls back
                // to the default.
                return base.ReadJson(reader, objectType, existingValue, serializer);
            }
            catch (JsonSerializationException)
            {
                var defaultValue = _defaultValues.GetOrAdd(objectType, FindDefaultValue);
                if (defaultValue == null)
                {
                    // If the enum has no field marked EnumDefault, the original exception is
                    // rethrown with its stack trace intact.
                    throw;
                }
                return defaultValue;
            }
        }

        /// <summary>
        /// Only the first public static field carrying EnumDefault is used; any further marked
        /// fields are ignored.
        /// </summary>
        private object FindDefaultValue(Type objectType)
        {
            // Find static field of the right enum type with "EnumDefault" attribute
            return objectType
                .GetFields(BindingFlags.DeclaredOnly | BindingFlags.Static | BindingFlags.Public)
                .FirstOrDefault(x => x.GetCustomAttributes(typeof(EnumDefaultAttribute), false).Any())?
                .GetValue(null);
        }
    }
}
