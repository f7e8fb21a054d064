/*
 * Turns autocorrect events into business metrics on the injected tracker: an enabled-setting
 * change is reported as a toggle click, and popup, revert and trigger events each add to their own
 * session counter.
 */
using Elvera.Desktop.Attachment.MSpell;
using Elvera.Desktop.Gnar;

namespace Elvera.Desktop.Services.Logging
{
    internal class AutocorrectMetricListener: IAutocorrectEventListener
    {
        private readonly IBusinessMetricTracker _businessMetricTracker;

        public AutocorrectMetricListener(IBusinessMetricTracker businessMetricTracker)
        {
            _businessMetricTracker = businessMetricTracker;
        }

        public void OnAutocorrectEnabledChanged(bool isEnabled)
        {
            // True is reported as EnabledChoice.On and false as EnabledChoice.Off.
            _businessMetricTracker.AutocorrectSettingsToggleClick(isEnabled ? EnabledChoice.On : EnabledChoice.Off);
        }

        public void OnAutocorrectPopupShown()
        {
            // Each call adds one to this session counter; the other event handlers update separate
            // counters.
            _businessMetricTracker.SessionMetrics.AutocorrectPopupsShown.Increment();
        }
        
        public void OnAutocorrectReverted()
        {
            _businessMetricTracker.SessionMetrics.AutocorrectReverted.Increment();
        }

        public void OnAutocorrectTriggered()
        {
            _businessMetricTracker.SessionMetrics.AutocorrectTriggered.Increment();
        }
    }
}
