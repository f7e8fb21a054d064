using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Elvera.Common.Abstractions.IO;
using Elvera.Common.Diagnostics.Metrics;
using Elvera.Env.Storage.Settings;
using Elvera.Services.Felog.Metrics;
using Elvera.Tracking;
using Newtonsoft.Json;

namespace Elvera.Desktop.Main.PerformanceReporters
{
    /// <summary>
    /// Metric collector implementation for writing full runtime metrics for the duration of e2e test runs in JSON lines format.
    /// This is an adapted version of the <see cref="MetricCollector"/> implementation.
    /// </summary>
    public class EndToEndTestRunMetricCollector : IPerformanceMetricCollector, IMetricCollector, IDisposable
    {
        private const string MetricsFileName = "e2eMetrics.jsonl";

        private readonly IFileSystem _fileSystem;
        private readonly IMetricCollector _metricCollector;
        private readonly Dictionary<string, string> _endToEndTestRunLabels;
        private readonly List<MetricValue> _storedMetricValues = new();
        private readonly string _fullMetricFilePath;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="fileSystem">An instance of <see cref="IFileSystem"/>.</param>
        /// <param name="metricCollector"><see cref="IMetricCollector"/> instance to use for delegating the metrics collecting.</param>
        /// <param name="endToEndTestRunLabels">Run labels specific to the current end-to-end test run.</param>
        /// <exception cref="Exception">Exceptions for cases like underlying file system errors.</exception>
        public EndToEndTestRunMetricCollector(
            IFileSystem fileSystem, 
            IMetricCollector metricCollector,
            Dictionary<string, string> endToEndTestRunLabels)
        {
            _fileSystem = fileSystem;
            _metricCollector = metricCollector;
            _endToEndTestRunLabels = endToEndTestRunLabels;
            // The path is fixed per settings directory, so every instance writes to the same file.
            _fullMetricFilePath = GetMetricsFilePath();
            
            // Create directory for metrics file.
            string directory = _fileSystem.GetDirectoryName(_fullMetricFilePath);
            // GetDirectoryName can return an empty value for a bare file name; in that case no
            // directory is created.
            if (!string.IsNullOrEmpty(directory))
            {
                _ = _fileSystem.CreateDirectory(directory);
            }
        }

        /// <summary>
        /// Returns the collected Fluency metrics output file path for the current session.
        /// </summary>
        /// <returns>The file path of the collected metrics in JSON lines format.</returns>
        public static string GetMetricsFilePath() =>
            Path.Combine(SettingsPath.GetSettingsDirectory(), "Logs", MetricsFileName);

        /// <param name="metricValue"><inheritdoc cref="IMetricCollector.Report(MetricValue)"/></param>
        /// <inheritdoc cref="IMetricCollector.Report(MetricValue)"/>
        public void Report(MetricValue metricValue)
        {
            // Add e2e into the metric name for adding a special label in Prometheus metrics.
            var newName = InsertE2EAfterPrefix(metricValue.Metric.Name);
            // Labels are copied into a new dictionary, so the caller's collection is never
            // changed.
            var newLabels = MergeWithEndToEndTestRunLabels(metricValue.Labels);
            
            var newMetric = new Metric(newName, metricValue.Metric.Type);
            var newMetricValue = new MetricValue(
                metric: newMetric, 
                value: metricValue.Value, 
                labels: newLabels, 
                metricKey: metricValue.MetricKey, 
                reportImmediately: metricValue.ReportImmediately, 
                reportExperimentLabels: metricValue.ReportExperimentLabels, 
                shouldSetLabelNamesToPrometheusFormat: metricValue.ShouldSetLabelNamesToPrometheusFormat);
            
            ReportInternal(newMetricValue);
        }

        /// <param name="name"><inheritdoc cref="IMetricCollector.Report"/></param>
        /// <param name="value"><inheritdoc cref="Report(string, double, IDictionary{string, string})"/></param>
        /// <param name="labels"><inheritdoc cref="Report(string, double, IDictionary{string, string})"/></param>
        /// <inheritdoc cref="IMetricCollector.Report(MetricValue)"/>
        public void Report(string name, double value, IReadOnlyDictionary<string, string> labels)
        {
            // Add e2e into the metric name for adding a special label in Prometheus metrics.
            var newName = InsertE2EAfterPrefix(name);
            var newLabels = MergeWithEndToEndTestRunLabels(labels);
            
            var newMetric = new Metric(newName, MetricType.Measurement);
            var newMetricValue = new MetricValue(newMetric, value, newLabels);
            ReportInternal(newMetricValue);
        }
        
        /// <summary>
        /// Every metric is both buffered for the file and forwarded at once; the buffer grows
        /// without bound until disposal.
        /// </summary>
        private void ReportInternal(MetricValue metricValue)
        {
            // The list is not locked, so concurrent Report calls from several threads are not
            // guarded here.
            _storedMetricValues.Add(metricValue);
            _metricCollector.Report(metricValue);
        }

        /// <summary>
        /// Stores the internal buffered metrics to the output JSON lines file.
        /// </summary>
        private void StoreMetricsToFile()
        {
            // FileMode.Create truncates any earlier file, so each disposal replaces the previous
            // run's metrics rather than appending.
            using var fileStream = _fileSystem.CreateFileStream(_fullMetricFilePath, FileMode.Create);
            using var stream = new BufferedStream(fileStream);
            using var writer = new StreamWriter(stream);
            foreach (var metric in _storedMetricValues)
            {
                // One JSON object per line gives the JSON-lines format; serialization uses
                // Newtonsoft defaults.
                writer.WriteLine(JsonConvert.SerializeObject(metric));
            }

            writer.Flush();
            stream.Flush();
        }

        /// <summary>
        /// Takes a metric name like `client_xp_streak` as an input and returns a modified string like `client_xp_E2E_streak` as ouput.
        /// Since Prometheus metrics have a cluster label depending on the prefix of the metric name, this is used to add
        /// a specific cluster values for our E2E test runs to distinct this data point.
        /// </summary>
        /// <param name="metricName">Original metric name.</param>
        /// <returns>Modified metric name.</returns>
        private string InsertE2EAfterPrefix(string metricName)
        {
            var parts = metricName.Split('_');
            // A name without an underscore, such as "latency", becomes "latency_E2E".
            if (parts.Length < 2)
            {
                return metricName + "_E2E";
            }

            // "client_xp_streak" becomes "client_xp_E2E_streak"; "client_xp" becomes
            // "client_xp_E2E_" with a trailing underscore, because the empty remainder is still
            // joined.
            return parts[0] + "_" + parts[1] + "_E2E_" + string.Join("_", parts.Skip(2));
        }

        /// <summary>
        /// Merges the given metric label collection with E2E test specific metric labels.
        /// Additional run info is added based on <see cref="_endToEndTestRunLabels"/>.
        /// </summary>
        /// <param name="originalLabels">Original metric labels to which run info should be added.</param>
        /// <returns>Merged labels.</returns>
        private Dictionary<string, string> MergeWithEndToEndTestRunLabels(
            IReadOnlyDictionary<string, string> originalLabels)
        {
            var mergedLabels = new Dictionary<string, string>();

            foreach (var keyValuePair in originalLabels)
            {
                mergedLabels[keyValuePair.Key] = keyValuePair.Value;
            }
            
            // Run labels are applied second, so on a duplicate key they overwrite the metric's own
            // label.
            foreach (var keyValuePair in _endToEndTestRunLabels)
            {
                mergedLabels[keyValuePair.Key] = keyValuePair.Value;
            }

            return mergedLabels;
        }

        /// <inheritdoc />
        public void Dispose()
        {
            // Metrics reach the file only here; if the collector is never disposed, nothing is
            // written.
            StoreMetricsToFile();
        }
    }
}
