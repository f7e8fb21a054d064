/*
 * Collects named labels for performance metrics and returns a copy of them only while the
 * performance-metric-labels feature is enabled. Gate states, experiment treatments and feature
 * checks are each turned into a string and passed to AddMetricLabel, where the first value stored
 * for a label is kept until ClearMetricLabels empties the store.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using Elvera.Desktop.Experimentation.Framework;
using Elvera.Desktop.Features;
using Elvera.Desktop.Gnar;
using Elvera.ExperimentationSDK;
using Elvera.ExperimentationSDK.Interfaces;

namespace Elvera.Desktop.Services
{
    public class PerformanceMetricLabelsProvider : IMetricLabelsProvider
    {
        /// <summary>
        /// One empty dictionary, created once and returned on every call while labels are disabled.
        /// </summary>
        private readonly IReadOnlyDictionary<string, string> _noLabels = new Dictionary<string, string>();
        private readonly IFeatureAvailabilityProvider _featureAvailabilityProvider;
        private readonly IExperimentClient _experimentClient;
        private readonly ExperimentProvider _experimentProvider;

        /// <summary>
        /// Thread-safe map from label name to value, filled by AddMetricLabel and emptied by
        /// ClearMetricLabels.
        /// </summary>
        private ConcurrentDictionary<string, string> _addedLabels = new ConcurrentDictionary<string, string>();

        public PerformanceMetricLabelsProvider(IFeatureAvailabilityProvider featureAvailabilityProvider, IExperimentClient experimentClient, ExperimentProvider experimentProvider)
        {
            _featureAvailabilityProvider = featureAvailabilityProvider;
            _experimentClient = experimentClient;
            _experimentProvider = experimentProvider;
        }

        public IReadOnlyDictionary<string, string> GetMetricLabels()
        {
            if (_featureAvailabilityProvider.ArePerformanceMetricsLabelsEnabled)
            {
                // Returns a new copy, so the caller's result doesn't change when labels are later
                // added or cleared.
                return _addedLabels.ToDictionary(x => x.Key, x => x.Value);
            }

            return _noLabels;
        }

        public void AddMetricLabel(string label, string value)
        {
            // Keeps the first value: adding "mode" as "a" and then as "b" leaves "a".
            if (!_addedLabels.ContainsKey(label))
            {
                _addedLabels.TryAdd(label, value);
            }
        }

        public void AddGateLabel(string label, string gateName)
        {
            var value = _experimentClient.IsGateEnabled(gateName) ? "enabled" : "disabled";
            AddMetricLabel(label, value);
        }

        public void AddExperimentLabel(string label, Func<ExperimentProvider, Experiment> getExperiment)
        {
            var experiment = getExperiment(_experimentProvider);
            // When PeekTreatment returns null, the label is stored as "excluded".
            var treatmentVariation = _experimentClient.PeekTreatment(experiment) ?? "excluded";
            AddMetricLabel(label, treatmentVariation);
        }

        public void AddFeatureLabel(string label, Func<IFeatureAvailabilityProvider, bool> getFeature)
        {
            var value = getFeature(_featureAvailabilityProvider) ? "enabled" : "disabled";
            AddMetricLabel(label, value);
        }

        public void ClearMetricLabels()
        {
            _addedLabels.Clear();
        }
    }
}
