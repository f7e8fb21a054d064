/*
 * Maps UnderlineEngineType to and from exact, case-sensitive name strings.
 */
using Elvera.AddIn.Interfaces;

namespace Elvera.AddIn.Utils
{
    public static class UnderlineEngineTypeConverter
    {
        public static string SafeSerialize(this UnderlineEngineType value)
        {
            switch (value)
            {
                case UnderlineEngineType.InDocument: return "InDocument";
                case UnderlineEngineType.OnTopWindow: return "OnTopWindow";
                // Unlisted enum values all become "Unknown", which ToUnderlineEngineType does not
                // recognise.
                default: return "Unknown";
            }
        }

        public static UnderlineEngineType ToUnderlineEngineType(string value, UnderlineEngineType defaultValue)
        {
            switch (value)
            {
                case "InDocument": return UnderlineEngineType.InDocument;
                case "OnTopWindow": return UnderlineEngineType.OnTopWindow;
                // Null, "Unknown" and any other unmatched text all return the caller's default.
                default: return defaultValue;
            }
        }
    }
}
