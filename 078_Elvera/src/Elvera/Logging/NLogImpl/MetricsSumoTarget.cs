/*
 * NLog target that forwards metric events to a callback. Write expects the event's first parameter
 * to be an IDictionary<string, double>; it passes the raw message template as the name together
 * with the dictionary's pairs as a list. Events whose first parameter is anything else are dropped
 * silently, and First() throws when there are no parameters.
 */
namespace Elvera.Logging.NLogImpl
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using NLog;
    using NLog.Layouts;
    using NLog.Targets;

    public class MetricsSumoTarget : Target
    {
        private readonly Action<string, List<KeyValuePair<string, double>>> SumoLogAction;

        public MetricsSumoTarget(Action<string, List<KeyValuePair<string, double>>> sumoLogAction)
        {
            SumoLogAction = sumoLogAction;
        }

        [SuppressMessage("ReSharper", "SuggestBaseTypeForParameter")]
        protected override void Write(LogEventInfo logEvent)
        {
            var metricsDictionary = logEvent.Parameters.First() as IDictionary<string, double>;
            if (metricsDictionary != null)
                SumoLogAction(logEvent.Message, metricsDictionary.ToList());
        }
    }
}
