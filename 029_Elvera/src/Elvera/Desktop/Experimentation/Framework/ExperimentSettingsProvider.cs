using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Elvera.Desktop.Features;
using Elvera.Services.Auth.Interfaces.ExperimentSettings;
using Elvera.Services.DataApi;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NLog;

namespace Elvera.Desktop.Experimentation.Framework
{
    /// <summary>
    /// The user's treatments: the data API's experiment settings (mimic) fetched after each sign-in
    /// and handed to the feature switches, under the gates that the app's settings name.
    /// </summary>
    public class ExperimentSettingsProvider : IExperimentSettingsProvider, IExperimentSettingsUpdater
    {
        private static readonly Logger _logger = LogManager.GetCurrentClassLogger();
        private readonly IReadOnlyDictionary<string, bool> _gates;
        private readonly FeatureAvailabilityProvider _features;
        private readonly IDapiClient _dapiClient;

        public ExperimentSettingsProvider(IReadOnlyDictionary<string, bool> gates, FeatureAvailabilityProvider features,
            IDapiClient dapiClient)
        {
            _gates = gates;
            _features = features;
            _dapiClient = dapiClient;
        }

        /// <summary>
        /// The experiment settings name the switches and experiments the user is in ("groups") and
        /// the configuration of those that have one ("configs", by name).
        /// </summary>
        public async Task UpdateExperimentSettingsAsync()
        {
            var settings = JObject.Parse(await _dapiClient.GetExperimentSettingsAsync());
            var configurations = settings["configs"] as JObject;
            var treatments = new Dictionary<string, string>();
            foreach (var name in settings["groups"]?.Values<string>() ?? Enumerable.Empty<string>())
            {
                treatments[name] = configurations?[name]?.ToString(Formatting.None);
            }

            _features.SetTreatments(treatments);
        }

        public void LogGatesAndExperiments()
        {
            _logger.Debug("Experiments: [{0}]", string.Join(Environment.NewLine, _features.Treatments.Select(treatment => $"{treatment.Key}={treatment.Value}")));
            _logger.Debug("Gates: [{0}]", string.Join(Environment.NewLine, _gates.Select(gate => $"{gate.Key}={(gate.Value ? "on" : "off")}")));
        }

        public IEnumerable<(string experimentationName, T configuration, IExperimentTreatmentDetails treatmentDetails)>
            GetExperimentsMatchingConfig<T>(Func<T, bool> predicate) =>
            _features.Treatments.Keys
                .Select(name => (name, treatment: _features.GetTreatment(name)))
                .SelectMany(experiment => experiment.treatment.GetConfig<T>().Filter(predicate)
                    .Map(configuration => (experiment.name, configuration, experiment.treatment)));
    }
}
