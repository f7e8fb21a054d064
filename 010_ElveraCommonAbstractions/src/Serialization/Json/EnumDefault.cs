using System;


namespace Elvera.Common.Serialization.Json
{
    /// <summary>
    /// Marks the default value for the given enum when <see cref="TolerantEnumConverter"/> is used to parse it.
    /// </summary>
    public class EnumDefaultAttribute : Attribute
    {
    }
}
