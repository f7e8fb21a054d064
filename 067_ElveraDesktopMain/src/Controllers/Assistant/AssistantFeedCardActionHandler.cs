/*
 * Routes user actions from assistant feed cards either to events for the owner or to the injected
 * services. Card navigation and closing are raised as events, so the subscriber decides what
 * changes on screen. Alert actions, feedback, settings and links go to the alerts object, feedback
 * controller, settings activator and web helper. Each implemented handler returns true to report
 * the action as handled, except link opening, which returns the web helper's result.
 */
using LanguageExt;
using Elvera.Common.Batteries.Events;
using Elvera.Desktop.Attachment.Focus;
using Elvera.UI.Classic.Settings.Interfaces;
using Elvera.Desktop.Gnar;
using Elvera.Desktop.Main.Alerts;
using Elvera.Desktop.Main.Feedback;
using Elvera.Domain.Models.SDUI;
using Elvera.Domain.Models.Suggestions;
using Elvera.Domain.TextChecking.Alerts;
using Elvera.SDUI.Core;
using Elvera.UI.SDUI;
using Elvera.Utils;

namespace Elvera.Desktop.Main.Controllers.Assistant
{
    public class AssistantFeedCardActionHandler : ISDUICardActionsHandler
    {
        private readonly ISettingsActivator _settingsActivator;
        private readonly IFeedbackController _feedbackController;
        private readonly IBusinessMetricTracker _businessMetricTracker;
        private readonly WebHelper _webHelper;
        private readonly Alerts.Alerts _alerts;

        public AssistantFeedCardActionHandler(ISettingsActivator settingsActivator,
            IFeedbackController feedbackController,
            IBusinessMetricTracker businessMetricTracker,
            WebHelper webHelper, Alerts.Alerts alerts)
        {
            _settingsActivator = settingsActivator;
            _feedbackController = feedbackController;
            _businessMetricTracker = businessMetricTracker;
            _webHelper = webHelper;
            _alerts = alerts;
        }

        public event Event? NextCardRequested;
        public event Event? PrevCardRequested;
        public event Event? CloseRequested;

        /// <summary>
        /// Passes the control id and the action's string form to the alerts object, so the same
        /// notification path serves every notify action.
        /// </summary>
        public bool OnNotify(string controlId, ActionNotifyUserAction actionNotifyUserAction)
        {
            _alerts.Notify(controlId, actionNotifyUserAction.ToString());
            return true;
        }

        public bool OnOpenSettings()
        {
            // Raised before settings are activated so subscribers can close the card ahead of the
            // settings UI opening.
            CloseRequested?.Invoke();
            _settingsActivator.ActivateSettings();
            return true;
        }

        public bool OnOpenToneDetector()
        {
            throw new System.NotSupportedException();
        }

        public bool OnUpgradeToPremium()
        {
            throw new System.NotSupportedException();
        }

        public bool OnOpenFeedback()
        {
            CloseRequested?.Invoke();
            // Passes no element info, so the feedback is not tied to a specific element; the
            // feedback click metric is recorded after the form is shown.
            _feedbackController.ShowFeedback(Option<IElementInfo>.None, false);
            _businessMetricTracker.FeedbackButtonClick();
            return true;
        }

        public bool OnCloseCard()
        {
            CloseRequested?.Invoke();
            // Records the close as coming from the card UI type, after subscribers have been asked
            // to close.
            _businessMetricTracker.CloseAssistantClick(UiType.Card);
            return true;
        }

        public bool OnNextCard()
        {
            // With no subscriber the event is skipped, yet the action still reports as handled.
            NextCardRequested?.Invoke();
            return true;
        }

        public bool OnPrevCard()
        {
            PrevCardRequested?.Invoke();
            return true;
        }

        public bool OnRemoveCard(string alertId, SDUIComponentId sduiRootId)
        {
            // The card is removed by its SDUI root id alone; the alert id is not used here.
            _alerts.RemoveCard(sduiRootId);
            return true;
        }

        public bool OnRemoveAlert(string alertId)
        {
            // FindAlert returns an optional, and Iter calls Skip only when an alert with that id
            // exists, so an unknown id does nothing but still returns true.
            _alerts.AllRenderableAlerts
                .FindAlert(new AlertId(alertId))
                .Iter(alert => _alerts.Skip(alert));

            return true;
        }

        public bool OnApplyAlternative(string alertId, int alternativeIndex)
        {
            throw new System.NotSupportedException();
        }

        public bool OnOpenLearnMore(string alertId)
        {
            throw new System.NotSupportedException();
        }

        public bool OnErrorReported(string alertId, string errorMessage)
        {
            _alerts.SendSduiDebugReport(alertId, errorMessage);
            return true;
        }

        public bool OnOpenLink(string url)
        {
            // Returns the helper's result, so a URL that fails to open is reported as not handled.
            return _webHelper.OpenUrlInBrowser(url);
        }
    }
}
