using Elvera.Desktop.Attachment.Focus;
using Elvera.Desktop.Gnar;
using Elvera.Desktop.Main.Alerts;
using Elvera.Desktop.Main.Feedback;
using Elvera.Domain.Models.Suggestions;
using Elvera.Domain.Models.SDUI;
using Elvera.Env.Utils.Clipboards;
using Elvera.Services.Premium;
using Elvera.UI.Classic.Feedback;
using Elvera.UI.Classic.Premium;
using Elvera.UI.Classic.RevisionPopup.Interfaces;
using Elvera.Desktop.Main.Utils;
using Elvera.SDUI.Core;
using Elvera.UI.Classic.Settings.Interfaces;
using Elvera.UI.SDUI;
using Elvera.Utils;
using LanguageExt;
using static LanguageExt.Prelude;
using UIElement = System.Windows.UIElement;

namespace Elvera.Desktop.Main {
    /// <inheritdoc />
    public class ActionsHandler : ISDUIActionsHandler {
        private readonly IRevisionModelListener _revisionModelListener;
        private readonly IAlerts _alerts;
        private readonly ISettingsController _settingsController;
        private readonly IFeedbackController _feedbackController;
        private readonly IBusinessMetricTracker _businessMetricTracker;
        private readonly IWebHelper _webHelper;
        private readonly IClipboard _clipboard;

        public ActionsHandler(
            IRevisionModelListener revisionModelListener,
            IAlerts alerts,
            ISettingsController settingsController,
            IFeedbackController feedbackController,
            IBusinessMetricTracker businessMetricTracker,
            IWebHelper webHelper, 
            IClipboard clipboard)
        {
            _revisionModelListener = revisionModelListener;
            _alerts = alerts;
            _settingsController = settingsController;
            _feedbackController = feedbackController;
            _businessMetricTracker = businessMetricTracker;
            _webHelper = webHelper;
            _clipboard = clipboard;
        }

        /// <summary>
        /// Every handler returns a bool to the SDUI layer; most return true unconditionally, so
        /// only OnApplyAlternative, OnOpenLink and OnCopyToClipboard pass on a real result from the
        /// call they make.
        /// </summary>
        public bool OnNotify(string controlId, ActionNotifyUserAction action)
        {
            // The action enum is sent to the listener as its string name, so renaming an enum
            // member changes what the listener receives.
            _revisionModelListener.OnNotify(controlId, action.ToString());
            return true;
        }

        public bool OnRemoveCard(string alertId, SDUIComponentId sduiRootId)
        {
            // Removing a card and removing an alert both end in the same local alert removal; the
            // SDUI root id is not used here.
            _revisionModelListener.OnRemoveLocalAlert(alertId);
            return true;
        }

        public bool OnRemoveAlert(string alertId, SDUIComponentType componentType)
        {
            _revisionModelListener.OnRemoveLocalAlert(alertId);
            return true;
        }
        
        public bool OnOpenSettings(UIElement target)
        {
            _settingsController.ShowSettings();
            return true;
        }

        public bool OnOpenToneDetector()
        {
            _revisionModelListener.OnShowToneDetector();
            return true;
        }

        public bool OnUpgradeToPremium()
        {
            _revisionModelListener.OnPremiumUpgrade(PremiumUpgradeSource.Assistant, PremiumCardType.CustomAlert);
            return true;
        }

        public bool OnOpenFeedback()
        {
            // No alert context is passed (None), and the source is recorded as the empty-state
            // feedback entry point.
            _feedbackController.ShowFeedback(None, UserFeedbackSource.BlueEmptyState);
            // Metrics are logged only after the feedback window has been asked to show.
            _businessMetricTracker.FeedbackButtonClick(ButtonType.Empty);
            return true;
        }
        
        public bool OnApplyAlternative(string alertId, int alternativeIndex, SDUIComponentType componentType)
        {
            // The raw string id is wrapped in AlertId; the listener decides whether the
            // alternative index is valid, and its result is returned as is.
            return _revisionModelListener.OnApplySuggestion(new AlertId(alertId), alternativeIndex);
        }

        public bool OnCloseCard(SDUIComponentType source)
        {
            _revisionModelListener.OnHide();
            // Closing a card is always tracked as an overlay close, whichever component type
            // raised it.
            _businessMetricTracker.CloseAssistantClick(UiTypeExtended.Overlay, true);
            return true;
        }

        public bool OnNextCard()
        {
            _revisionModelListener.OnTryGetNext();
            return true;
        }

        public bool OnPrevCard()
        {
            _revisionModelListener.OnTryGetPrevious();
            return true;
        }

        public bool OnOpenLearnMore(string alertId)
        {
            _revisionModelListener.OnShowLearnMore();
            return true;
        }

        public bool OnErrorReported(Option<string> alertId, SDUIDebugReportType reportType, string errorMessage)
        {
            // The alert id is optional because an error may be reported with no alert attached.
            _alerts.SendSduiDebugReport(alertId, reportType, errorMessage);
            return true;
        }
        
        public bool OnOpenLink(string url)
        {
            return _webHelper.OpenUrlInBrowser(url);
        }

        /// <summary>
        /// These feed, focus and popover actions have no behaviour in this handler; they only
        /// report that the action was handled.
        /// </summary>
        public bool OnPushAssistantFeed(string feedId, Option<string> cardId) => true;

        public bool OnPopAssistantFeed(Option<string> fallbackFeedId, Option<string> fallbackCardId) => true;

        public bool OnFocusAssistantCard(string cardId) => true;

        public bool OnOpenAssistant(string cardId) => true;

        public bool OnOpenCheetah() => true;
        
        public bool OnCopyToClipboard(string text) => _clipboard.CopyTextToClipboard(text);

        public bool OnTogglePlagiarismCheck(bool isEnabled)
        {
            _alerts.TogglePlagiarism(isEnabled);
            return true;
        }

        public bool OnInteractPopover(ActionInteractPopoverInteraction interaction, string popoverViewId,
            string rootPopoverId)
        {
            return true;
        }

        public bool OnClosePopover(string rootPopoverId)
        {
            return true;
        }

        public bool OnOpenPerformanceScore()
        {
            return true;
        }
    }
}
