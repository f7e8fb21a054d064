/*
 * Defines a fixed set of log levels as shared static instances; the private constructor blocks any
 * other values, so levels compare by reference.
 */
namespace Elvera.Client.WebUI
{
    public sealed class WebUILogLevel
    {
        public static readonly WebUILogLevel Error = new WebUILogLevel("error");
        public static readonly WebUILogLevel Warn = new WebUILogLevel("warn");
        public static readonly WebUILogLevel Info = new WebUILogLevel("info");
        public static readonly WebUILogLevel Verbose = new WebUILogLevel("verbose");
        
        private readonly string _level;

        private WebUILogLevel(string level)
        {
            _level = level;
        }


        /// <summary>
        /// Yields the name given at construction, such as "warn" for Warn.
        /// </summary>
        public override string ToString() => _level;
    }
}
