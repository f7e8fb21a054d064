/*
 * Serves autocorrect settings from three injected sources. Feature availability gates whether
 * autocorrect counts as enabled. Global settings hold the stored flag, local model directory and
 * threshold. The backend environment supplies the models base URL.
 */
using Elvera.Desktop.Attachment.MSpell;
using Elvera.Desktop.Features;
using Elvera.Env.Storage.Settings;
using Elvera.Services.Common.Interfaces;

namespace Elvera.Desktop.Services.Settings
{
    public class AutocorrectSettingsProvider : IAutocorrectSettingsProvider
    {
        private readonly IGlobalSettings _settings;
        private readonly IFeatureAvailabilityProvider _featureAvailabilityProvider;
        private readonly IBackendEnvironmentService _backendEnvironmentService;

        public AutocorrectSettingsProvider(IGlobalSettings settings, 
            IFeatureAvailabilityProvider featureAvailabilityProvider, 
            IBackendEnvironmentService backendEnvironmentService) 
        { 
            _settings = settings;
            _featureAvailabilityProvider = featureAvailabilityProvider;
            _backendEnvironmentService = backendEnvironmentService;
        }

        public bool AutocorrectAvailable => _featureAvailabilityProvider.IsAutocorrectEnabled;
        public bool AutocorrectEnabled 
        { 
            // Reading gives true only when the feature is available and the stored flag is set.
            // The setter writes the flag unconditionally, so setting true can still read back
            // false while the feature is unavailable.
            get => AutocorrectAvailable && _settings.AutocorrectEnabled;
            set => _settings.AutocorrectEnabled = value;
        }

        public string AutocorrectModelsBaseUrl => _backendEnvironmentService.AutocorrectModelsBaseUrl;
        /// <summary>
        /// Local models share the config files directory rather than using a separate path.
        /// </summary>
        public string AutocorrectModelsLocalDir => _settings.ConfigFilesDirectory;
        /// <summary>
        /// Always null here, so no debug directory is offered.
        /// </summary>
        public string AutocorrectModelsDebugDir => null;
        
        /// <summary>
        /// Passed straight through to global settings with no range check in this class.
        /// </summary>
        public double AutocorrectThresholdValue 
        { 
            get => _settings.AutocorrectThresholdValue; 
            set => _settings.AutocorrectThresholdValue = value;
        }
    }
}
