namespace Elvera.Desktop.Gnar
{
    using System;
    using System.Collections.Generic;
    using Elvera.Services.Felog.Femetrics;
    using Elvera.Services.Felog.Metrics;

    /// <summary>
    /// Enumerates client controls metrics.
    /// </summary>
    public enum ClientControlMetric
    {
        /// <summary>
        /// Tracks each time ClientControls config is loaded.
        /// </summary>
        [MetricName("client_controls_config_loaded")]
        ConfigLoaded,

        /// <summary>
        /// Tracks each time ClientControls config fails to load.
        /// </summary>
        [MetricName("client_controls_config_load_failed")]
        ConfigLoadFailed,

        /// <summary>
        /// Tracks when the client_controls cache is unavailable and fallback is used.
        /// Label: clientControlsFallbackEnabled ("True"/"False")
        /// </summary>
        [MetricName("client_controls_cache_unavailable")]
        CacheUnavailable,
    }

    /// <summary>
    /// Tracks client controls metrics.
    /// </summary>
    public interface IClientControlsMetricTracker
    {
        /// <summary>
        /// Tracks a successful client controls config load.
        /// </summary>
        void ClientControlsConfigLoaded();

        /// <summary>
        /// Tracks a failed client controls config load.
        /// </summary>
        void ClientControlsConfigLoadFailed();

        /// <summary>
        /// Tracks when the client_controls cache is unavailable and fallback is used.
        /// </summary>
        /// <param name="fallbackEnabled">Whether fallback is enabled.</param>
        void ClientControlsCacheUnavailable(bool fallbackEnabled);
    }

    /// <inheritdoc />
    public class ClientControlsMetricTracker
        : EventCountMetricTrackerBase<ClientControlMetric>, IClientControlsMetricTracker
    {
        /// <summary>
        /// Built once per type and shared by every instance; GetMetric only reads it after the
        /// static constructor has run.
        /// </summary>
        private static readonly Dictionary<ClientControlMetric, Metric> _metrics;

        static ClientControlsMetricTracker()
        {
            _metrics = new Dictionary<ClientControlMetric, Metric>();

            // Every enum member gets an entry, so the indexer in GetMetric succeeds for any
            // declared value. Two members sharing one underlying value would make Add throw here,
            // which fails type initialization.
            foreach (var type in Enum.GetValues(typeof(ClientControlMetric)))
            {
                // Members without a MetricName attribute fall back to the enum member name. For
                // example, CacheUnavailable carries "client_controls_cache_unavailable", so its
                // metric becomes "WindowsExtension_client_controls_cache_unavailable".
                var name = string.IsNullOrEmpty(((ClientControlMetric)type).ToMetricNameString())
                    ? type.ToString()
                    : ((ClientControlMetric)type).ToMetricNameString();
                var metricName = $"WindowsExtension_{name}";
                var metric = new Metric(metricName, MetricType.EventCount);
                _metrics.Add((ClientControlMetric)type, metric);
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ClientControlsMetricTracker"/> class.
        /// </summary>
        /// <param name="metricCollector">A metric collector.</param>
        public ClientControlsMetricTracker(IMetricCollector metricCollector)
        {
            this.InitializeMetricCollector(metricCollector);
        }

        /// <inheritdoc />
        public void ClientControlsConfigLoaded()
        {
            this.Report(ClientControlMetric.ConfigLoaded);
        }

        /// <inheritdoc />
        public void ClientControlsConfigLoadFailed()
        {
            this.Report(ClientControlMetric.ConfigLoadFailed);
        }

        /// <inheritdoc />
        public void ClientControlsCacheUnavailable(bool fallbackEnabled)
        {
            // The label value is bool.ToString(), so it is always "True" or "False", matching the
            // enum documentation.
            this.Report(ClientControlMetric.CacheUnavailable, "clientControlsFallbackEnabled", fallbackEnabled.ToString());
        }

        /// <inheritdoc />
        protected override Metric GetMetric(ClientControlMetric metricType)
        {
            // A value cast from an integer outside the declared members throws
            // KeyNotFoundException instead of reporting.
            return _metrics[metricType];
        }
    }
}
