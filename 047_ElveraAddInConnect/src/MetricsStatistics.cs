using System.Collections.Generic;

namespace Elvera.AddIn.Connect
{
    public class MetricsStatistics
    {
        public MetricsStatistics(int total, IReadOnlyDictionary<string, int> detailed)
        {
            Total = total;
            Detailed = detailed;
        }

        /// <summary>Milliseconds in all.</summary>
        public int Total { get; }

        /// <summary>Milliseconds per measured call.</summary>
        public IReadOnlyDictionary<string, int> Detailed { get; }
    }
}
