using System;
using System.Globalization;
using Elvera.AddIn.Interfaces;
using LanguageExt;
using Microsoft.Win32;
using Newtonsoft.Json;
using static LanguageExt.Prelude;

namespace Elvera.AddIn.Utils.RegistryRecords
{
    /// <summary>
    /// How settings are kept in the registry: strings, numbers and flags as themselves (enums and
    /// flags also read from their names), byte arrays as binary, other objects as JSON strings.
    /// </summary>
    public static class RegistrySettingsHelpers
    {
        private static readonly JsonSerializerSettings JsonSettings = new JsonSerializerSettings
        {
            ConstructorHandling = ConstructorHandling.AllowNonPublicDefaultConstructor
        };

        /// <summary>A string value; None when it is missing or empty.</summary>
        public static Option<string> GetStringProperty(IReadonlySettingsStorage storage, string defaultValue, string name)
        {
            var value = storage.GetRegKey(name, defaultValue, _ => defaultValue);
            return string.IsNullOrEmpty(value) ? None : Some(value);
        }

        public static T FromRegistryValue<T>(object value)
        {
            if (value is T same)
            {
                return same;
            }

            var type = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
            if (type == typeof(string))
            {
                return (T)(object)Convert.ToString(value, CultureInfo.InvariantCulture);
            }

            if (type.IsEnum)
            {
                return (T)(value is string name ? Enum.Parse(type, name, true) : Enum.ToObject(type, Convert.ToInt64(value, CultureInfo.InvariantCulture)));
            }

            if (type == typeof(bool))
            {
                return (T)(object)(value is string text
                                       ? text == "1" || bool.Parse(text)
                                       : Convert.ToInt64(value, CultureInfo.InvariantCulture) != 0);
            }

            if (type.IsPrimitive || type == typeof(decimal))
            {
                return (T)Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
            }

            return (T)JsonConvert.DeserializeObject((string)value, typeof(T), JsonSettings);
        }

        public static object ToRegistryValue(object value, RegistryValueKind? valueKind, out RegistryValueKind kind)
        {
            if (valueKind == RegistryValueKind.String && !(value is string))
            {
                kind = RegistryValueKind.String;
                return value is bool || value is Enum
                           ? Convert.ToString(value, CultureInfo.InvariantCulture)
                           : JsonConvert.SerializeObject(value, JsonSettings);
            }

            switch (value)
            {
                case string text:
                    kind = RegistryValueKind.String;
                    return text;
                case bool flag:
                    kind = RegistryValueKind.DWord;
                    return flag ? 1 : 0;
                case Enum _:
                case int _:
                case short _:
                case byte _:
                    kind = RegistryValueKind.DWord;
                    return Convert.ToInt32(value, CultureInfo.InvariantCulture);
                case long _:
                case uint _:
                    kind = RegistryValueKind.QWord;
                    return Convert.ToInt64(value, CultureInfo.InvariantCulture);
                case byte[] bytes:
                    kind = RegistryValueKind.Binary;
                    return bytes;
                default:
                    kind = RegistryValueKind.String;
                    return JsonConvert.SerializeObject(value, JsonSettings);
            }
        }
    }
}
