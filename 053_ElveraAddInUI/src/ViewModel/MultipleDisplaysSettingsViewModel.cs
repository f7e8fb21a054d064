/*
 * Exposes the host-specific multiple-display option to a settings view, reading and writing it
 * straight through the injected settings object and reporting each change to tracking.
 */
using System.Collections.Generic;
using Elvera.AddIn.Interfaces.Diagnostics;
using Elvera.AddIn.Interfaces.Settings;
using Elvera.AddIn.Interfaces.ViewModels;
using Elvera.Logging;
using Elvera.Tracking;
using ReactiveUI;

namespace Elvera.AddIn.UI.ViewModel
{
    public class MultipleDisplaysSettingsViewModel : ReactiveObject, IMultipleDisplaysSettingsViewModel
    {
        private readonly ILoggerEx log = Elvera.Logging.Logging.GetLogger<MultipleDisplaysSettingsViewModel>();
        private readonly IHostSpecificAppSettings settings;
        private readonly TrackingClient tracking;
        private readonly IDiagnosticHelper diagnosticHelper;

        public MultipleDisplaysSettingsViewModel(IHostSpecificAppSettings settings, string applicationName,
            IDiagnosticHelper diagnosticHelper, TrackingClient tracking)
        {
            this.settings = settings;
            this.tracking = tracking;
            this.diagnosticHelper = diagnosticHelper;
            this.ApplicationName = applicationName;
            
            // The two choices offered, in display order.
            this.Options = new List<MultipleDisplayOption>
            {
                MultipleDisplayOption.DoNotAdjustForHighDpiDisplays,
                MultipleDisplayOption.Automatically
            };
        }

        public MultipleDisplayOption CurrentOption
        {
            get => settings.MultipleDisplaySettings;
            set
            {
                // The old value is logged and tracked before the setting is overwritten, because
                // afterwards it can no longer be read; the notification comes last, so bound views
                // reread the stored value.
                log.Debug($"MultipleDisplaySettings. Set. newValue = {value}. oldValue = {settings.MultipleDisplaySettings}");

                this.tracking.TrackDisplaySettingsChanged(settings.MultipleDisplaySettings, value);
                this.settings.MultipleDisplaySettings = value;

                this.RaisePropertyChanged();
            }
        }

        public IList<MultipleDisplayOption> Options { get; }

        public string ApplicationName { get; }

        /// <summary>
        /// Evaluated again on each read from the diagnostic helper's display info.
        /// </summary>
        public bool IsMultipleDisplaySettingsVisible => diagnosticHelper.DisplaysInfo.IsDpiScalingSupported;
    }
}
