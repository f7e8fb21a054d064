using System.Collections.Generic;
using System.Linq;
using NLog;

namespace Elvera.Tracking
{
    /// <summary>
    /// Keeps the reports in the app's log.
    /// </summary>
    public class InfoStorage : IInfoStorage
    {
        private static readonly Logger _logger = LogManager.GetCurrentClassLogger();

        public void Report(string description, IDictionary<string, object> data = null) =>
            _logger.Info("{0}{1}", description, Format(data));

        public void Report<TSource>(string description, IDictionary<string, object> data = null) =>
            _logger.Info("{0}: {1}{2}", typeof(TSource).Name, description, Format(data));

        public void ReportNoUserId(string description, IDictionary<string, object> data) => Report(description, data);

        private static string Format(IDictionary<string, object> data) =>
            data == null || data.Count == 0 ? "" : " (" + string.Join(", ", data.Select(pair => pair.Key + "=" + pair.Value)) + ")";
    }
}
