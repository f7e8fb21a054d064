/*
 * Forwards autocorrect events to the Gnar controller. The enabled toggle is sent as a client click
 * event, while the popup-shown, revert and trigger events each bump a matching session counter.
 */
using Elvera.Desktop.Core.MSpell;
using Elvera.Desktop.Gnar;

namespace Elvera.Desktop.Services.Logging
{
    internal class GnarAutocorrectListener : IAutocorrectEventListener
    {
        private readonly GnarController _gnarController;

        public GnarAutocorrectListener(GnarController gnarController)
        {
            _gnarController = gnarController;
        }

        public void OnAutocorrectEnabledChanged(bool isEnabled)
        {
            // True maps to the enabled-click choice and false to the disabled-click one.
            _gnarController.GnarClient.AutocorrectSettingsToggleClick(isEnabled
                ? EnabledChoice.EnabledClick_autocorrectSettings
                : EnabledChoice.DisabledClick_autocorrectSettings);
        }

        public void OnAutocorrectPopupShown()
        {
            // Each callback increments its counter once, and this class keeps no other state.
            _gnarController.GnarSessionMetrics.AutocorrectPopupsShown.Increment();
        }

        public void OnAutocorrectReverted()
        {
            _gnarController.GnarSessionMetrics.AutocorrectReverted.Increment();
        }

        public void OnAutocorrectTriggered()
        {
            _gnarController.GnarSessionMetrics.AutocorrectTriggered.Increment();
        }
    }
}
