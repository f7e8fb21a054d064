using Microsoft.FSharp.Core;

namespace Elvera.AddIn.Connect
{
    public static class StringOptionExtensions
    {
        /// <summary>
        /// The saved credential's value as the auth API takes it: None for a missing (null or empty)
        /// value. (Found before Elvera.Logging's FromString, which parses a log level.)
        /// </summary>
        public static FSharpOption<string> FromString(this string value)
        {
            return string.IsNullOrEmpty(value) ? null : FSharpOption<string>.Some(value);
        }
    }
}
