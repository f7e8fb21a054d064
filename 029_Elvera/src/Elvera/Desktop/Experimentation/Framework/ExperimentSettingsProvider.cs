using System;
using System.Collections.Generic;
using System.Linq;
using Elvera.Desktop.Features;
using NLog;

namespace Elvera.Desktop.Experimentation.Framework
{
    /// <summary>
    /// The treatments as the app's settings give them: gates by name, on or off. No experiment
    /// configurations are held locally, so none match.
    /// </summary>
    public class ExperimentSettingsProvider : IExperimentSettingsProvider
    {
        private static readonly Logger _logger = LogManager.GetCurrentClassLogger();
        private readonly IReadOnlyDictionary<string, bool> _gates;

        public ExperimentSettingsProvider(IReadOnlyDictionary<string, bool> gates)
        {
            _gates = gates;
        }

        public void LogGatesAndExperiments()
        {
            _logger.Debug("Experiments: []");
            _logger.Debug("Gates: [{0}]", string.Join(Environment.NewLine, _gates.Select(gate => $"{gate.Key}={(gate.Value ? "on" : "off")}")));
        }

        public IEnumerable<(string experimentationName, T configuration, IExperimentTreatmentDetails treatmentDetails)>
            GetExperimentsMatchingConfig<T>(Func<T, bool> predicate) =>
            Enumerable.Empty<(string, T, IExperimentTreatmentDetails)>();
    }
}
