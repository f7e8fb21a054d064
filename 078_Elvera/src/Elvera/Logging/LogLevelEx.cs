namespace Elvera.Logging
{
    using System;

    public static class LogLevelEx
    {
        /// <summary>Parses a level name ("trace", "Debug", ...); throws on a null or unknown name.</summary>
        public static LogLevel FromString(this string value) => (LogLevel)Enum.Parse(typeof(LogLevel), value, true);
    }
}
