using Elvera.Desktop.Attachment.Settings;
using Elvera.Desktop.Features;
using Elvera.Desktop.Main.Settings;
using Elvera.Domain.TextChecking.TouchTypist;

namespace Elvera.Desktop.Main.Controllers.TouchTypist
{
    /// <summary>
    /// The touch typist's switches from the desktop app's settings file and feature switches.
    /// </summary>
    public class TouchTypistSettings : ITouchTypistSettings, ITouchTypistSettingsProvider
    {
        private readonly DesktopSettings _settings;
        private readonly IFeatureAvailabilityProvider _features;

        public TouchTypistSettings(DesktopSettings settings, IFeatureAvailabilityProvider features)
        {
            _settings = settings;
            _features = features;
        }

        public bool IsTouchTypistEnabled =>
            _settings.IsTouchTypistEnabled && (_features.IsAnyTouchTypistGateEnabled || _features.IsAnyTouchTypistExperimentEnabled);

        /// <summary>
        /// The older trigger's controller (TouchTypistControllerOld) stays out of the build, so the
        /// newer one is always picked.
        /// </summary>
        public bool IsNewTriggerEnabled => true;

        public bool IsTouchTypistTcFixesEnabledAll => false;

        public bool IsTouchTypistProminentTooltipEnabled => false;

        public bool IsTouchTypistApplyStopActiveFixEnabled => false;

        public TriggerOperationMode TriggerOperationMode => TriggerOperationMode.TriggerFullRange;

        public uint TouchTypistAccessibilityAnnouncements
        {
            get => _settings.TouchTypistAccessibilityAnnouncements;
            set
            {
                _settings.TouchTypistAccessibilityAnnouncements = value;
                _settings.Save();
            }
        }
    }
}
