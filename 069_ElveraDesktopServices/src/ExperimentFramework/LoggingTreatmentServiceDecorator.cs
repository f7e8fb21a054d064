/*
 * Wraps another treatment service and forwards each fetch to it, then writes the returned
 * experiment or gate assignments to a debug log as name=group lines. The last logged text of each
 * kind is cached, so LogGatesAndExperiments can repeat it later without a new fetch.
 * LogTreatmentAsync is passed straight to the inner service with no logging.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Elvera.Common.Logging;
using Elvera.ExperimentationSDK.Interfaces;

namespace Elvera.Desktop.Services.ExperimentFramework
{
    public class LoggingTreatmentServiceDecorator : ITreatmentService
    {
        private readonly ITreatmentService _treatmentService;
        private readonly ILogger _logger = LoggingManager.GetLogger<TreatmentStorage>();
        /// <summary>
        /// These stay empty until the first successful fetch, so logging before then writes
        /// "Experiments: []" and "Gates: []".
        /// </summary>
        private string _lastLoggedExperiments = string.Empty;
        private string _lastLoggedGates = string.Empty;

        public LoggingTreatmentServiceDecorator(ITreatmentService treatmentService)
        {
            _treatmentService = treatmentService;
        }

        public async Task<ITreatment[]> GetExperimentTreatmentsAsync(string[] experimentNames)
        {
            // If the inner call throws, nothing is logged and the cached text keeps its earlier
            // value.
            var treatments = await _treatmentService.GetExperimentTreatmentsAsync(experimentNames);
            // Two treatments A/control and B/test give "A=control" and "B=test" joined by
            // Environment.NewLine. An empty result gives an empty string.
            var experiments = string.Join(
                System.Environment.NewLine, 
                treatments.Select(treatment => $"{treatment.ExperimentName}={treatment.GroupName}")
            );
            _logger.DebugTagged(new[] { LoggerTag.EXPERIMENT_TREATMENT }, $"Experiments: [{experiments}]", new Dictionary<string, string> {{"Experiments", experiments}});
            // This replaces the cached text rather than merging with it, so only the set from the
            // most recent call is kept.
            _lastLoggedExperiments = experiments;
            return treatments;
        }

        public async Task<ITreatment[]> GetGateTreatmentsAsync(string[] gateNames)
        {
            var treatments = await _treatmentService.GetGateTreatmentsAsync(gateNames);
            var gates = string.Join(
                System.Environment.NewLine, 
                treatments.Select(treatment => $"{treatment.ExperimentName}={treatment.GroupName}")
            );
            _logger.DebugTagged(new[] { LoggerTag.GATE_TREATMENT }, $"Gates: [{gates}]", new Dictionary<string, string> {{"Gates", gates}});
            _lastLoggedGates = gates;
            return treatments;
        }

        public void LogGatesAndExperiments()
        {
            _logger.DebugTagged(new[] { LoggerTag.EXPERIMENT_TREATMENT }, $"Experiments: [{_lastLoggedExperiments}]", new Dictionary<string, string> {{"Experiments", _lastLoggedExperiments}});
            _logger.DebugTagged(new[] { LoggerTag.GATE_TREATMENT }, $"Gates: [{_lastLoggedGates}]", new Dictionary<string, string> {{"Gates", _lastLoggedGates}});
        }

        public Task LogTreatmentAsync(ITreatment treatment) => _treatmentService.LogTreatmentAsync(treatment);
    }
}
