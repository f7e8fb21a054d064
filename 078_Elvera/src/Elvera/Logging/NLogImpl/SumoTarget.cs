/*
 * NLog target that flattens each event into an ordered list of string key/value pairs and hands it
 * straight to the supplied callback. The keys are date, logger, level, message, exceptionType and
 * exceptionDetails, and the two exception values are null when the event carries no exception.
 */
namespace Elvera.Logging.NLogImpl
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using NLog;
    using NLog.Layouts;
    using NLog.Targets;

    public class SumoTarget : Target
    {
        private readonly Action<IEnumerable<(string key, string value)>> sumoLogAction;
        private readonly Layout exceptionDetailsLayout = new SimpleLayout(
                            "${exception:format=type,message,stacktrace:maxInnerExceptionLevel=5:innerFormat=shortType,message,stacktrace}");

        public SumoTarget(Action<IEnumerable<(string key, string value)>> sumoLogAction)
        {
            this.sumoLogAction = sumoLogAction;
        }

        [SuppressMessage("ReSharper", "SuggestBaseTypeForParameter")]
        protected override void Write(LogEventInfo logEvent)
        {
            var dictionary = new List<(string key, string value)>();
            // The timestamp is converted to UTC and formatted with the invariant culture, so the
            // text does not depend on the machine's locale or time zone.
            dictionary.Add(("date", logEvent.TimeStamp.ToUniversalTime().ToString(CultureInfo.InvariantCulture)));
            dictionary.Add(("logger", logEvent.LoggerName));
            dictionary.Add(("level", logEvent.Level.ToString()));
            dictionary.Add(("message", logEvent.FormattedMessage));
            dictionary.Add(("exceptionType", logEvent.Exception?.GetType().FullName));
            dictionary.Add(
                ("exceptionDetails", 
                    logEvent.Exception != null
                        ? this.exceptionDetailsLayout.Render(logEvent)
                        : null));

            // The callback runs synchronously inside Write, on whichever thread NLog uses to write
            // to this target.
            this.sumoLogAction(dictionary);
        }
    }
}
