/*
 * Adds level-named helpers to IGOSLogger so callers can log without passing a GOSLogLevel. Info,
 * Warn and Error pass their arguments to Log at the matching level. Assert logs through
 * AssertionFailure at Error level when its condition is false. The file, line and function
 * parameters default to empty and zero and are passed through unchanged.
 */
namespace Elvera.Gos.Sdk
{
    public static class GOSLoggerExtensions
    {
        public static void Assert(
            this IGOSLogger logger,
            bool condition,
            string message,
            object extra = null,
            string file = "",
            uint line = 0,
            string function = "")
        {
            // A true condition logs nothing; a failed assertion is only logged and never throws,
            // so execution continues past it.
            if (!condition)
            {
                AssertionFailure(logger, message, extra, file, line, function);
            }
        }
        
        public static void AssertionFailure(
            this IGOSLogger logger,
            string message,
            object extra = null,
            string file = "",
            uint line = 0,
            string function = "")
        {
            logger.Log(GOSLogLevel.Error, message, extra, file, line, function);
        }
        
        public static void Trace(
            this IGOSLogger logger,
            string message,
            object extra = null,
            string file = "",
            uint line = 0,
            string function = "")
        {
        }

        public static void Debug(
            this IGOSLogger logger,
            string message,
            object extra = null,
            string file = "",
            uint line = 0,
            string function = "")
        {
           
        }
        
        public static void Info(
            this IGOSLogger logger,
            string message,
            object extra = null,
            string file = "",
            uint line = 0,
            string function = "")
        {
            logger.Log(GOSLogLevel.Info, message, extra, file, line, function);
        }

        public static void Warn(
            this IGOSLogger logger,
            string message,
            object extra = null,
            string file = "",
            uint line = 0,
            string function = "")
        {
            logger.Log(GOSLogLevel.Warn, message, extra, file, line, function);
        }
        
        public static void Error(
            this IGOSLogger logger,
            string message,
            object extra = null,
            string file = "",
            uint line = 0,
            string function = "")
        {
            logger.Log(GOSLogLevel.Error, message, extra, file, line, function);
        }
    }
}
