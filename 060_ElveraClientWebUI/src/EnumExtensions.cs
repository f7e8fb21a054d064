/*
 * Maps an enum value to the string in its EnumMember attribute.
 */
using System;
using System.Reflection;
using System.Runtime.Serialization;

namespace Elvera.Client.WebUI {
    public static class EnumExtensions
    {
        public static String ToStringValue<T>(this T mode) where T: Enum
        {
            var member = typeof(T).GetMember(mode.ToString())[0];
            var attribute = member.GetCustomAttribute<EnumMemberAttribute>();
            // Without an EnumMember attribute, the member's declared name is returned.
            return attribute?.Value ?? mode.ToString();
        }
    }
}
