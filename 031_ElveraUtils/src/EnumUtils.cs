using System;

namespace Elvera.Utils
{
    public static class EnumUtils
    {
        /// <summary>
        /// Whether the number is one of TEnum's values.
        /// </summary>
        public static bool IsValid<TEnum>(this int value) where TEnum : Enum => Enum.IsDefined(typeof(TEnum), value);
    }
}
