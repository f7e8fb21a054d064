/*
 * Handles the actions a user takes on long-form assistant cards and reports them through the
 * shared assistant feed handler, its alerts, its metrics and its suggestion counter. Two events,
 * DetailsRequested and TextCopied, tell listeners when an alert's details were asked for and when
 * a copy succeeded. Suggestions are applied through the base class's ApplyRenderableAlert, and
 * dismissals go through Alerts.Dismiss.
 */
using System;
using System.Windows;
using Elvera.Common.Batteries.Events;
using Elvera.Common.Parallel.Tasks;
using Elvera.Desktop.Features;
using Elvera.Desktop.Gnar;
using Elvera.Desktop.Main.Alerts;
using Elvera.Desktop.Main.Controllers.Assistant;
using Elvera.Desktop.Main.Domain;
using Elvera.Desktop.Main.Feedback;
using Elvera.Desktop.Main.Premium;
using Elvera.Desktop.Main.Utils;
using Elvera.Domain.Models.Suggestions;
using Elvera.Domain.TextChecking.Suggestions.Feedback;
using Elvera.Env.Utils.Clipboards;
using Elvera.UI.Classic.LongForm;
using Elvera.UI.Common.Utils;
using Elvera.UI.SDUI;
using Elvera.UI.SDUI.Controls;
using Elvera.Utils;

namespace Elvera.Desktop.Main.Controllers.LongFormAssistant
{
    internal class LongFormActionsHandler : AssistantFeedActionHandler, ILongFormCardActionHandler
    {
        public LongFormActionsHandler(IAlerts alerts,
            IFeedbackController feedbackController,
            IActiveCheckingContext checkingContext,
            IBusinessMetricTracker businessMetricTracker,
            ICategorySuggestionCounter addressedSuggestionCounter,
            IWebHelper webHelper,
            IPremiumManager premiumManager,
            IClipboard clipboard,
            IFeatureAvailabilityProvider featureAvailabilityProvider,
            ITaskRunner taskRunner)
            : base(alerts,
                feedbackController,
                checkingContext,
                businessMetricTracker,
                addressedSuggestionCounter,
                webHelper,
                premiumManager,
                clipboard,
                taskRunner,
                featureAvailabilityProvider)
        {
        }

        public event Event<RenderableAlert>? DetailsRequested;
        public event Event? TextCopied;
        public override bool OnOpenSettings(UIElement target)
        {
            return true;
        }

        public override bool OnOpenToneDetector()
        {
            return true;
        }

        public override bool OnUpgradeToPremium()
        {
            return true;
        }

        public override bool OnOpenFeedback()
        {
            return true;
        }

        public override bool OnCloseCard(SDUIComponentType source)
        {
            return true;
        }

        /// <summary>
        /// Looks the id up among all renderable alerts, not only the regular ones. If it is found,
        /// DetailsRequested is raised and true is returned; an unknown id gives false and raises
        /// nothing.
        /// </summary>
        public override bool OnOpenLearnMore(string alertId)
        {
            return Alerts.AllRenderableAlerts.FindAlert(new AlertId(alertId)).Map(alert =>
            {
                DetailsRequested?.Invoke(alert);
                return true;
            }).IfNone(false);
        }

        public override bool OnCopyToClipboard(string text)
        {
            // The base class does the copy, and TextCopied is raised only when it reports success,
            // so listeners never hear of a failed copy.
            var success = base.OnCopyToClipboard(text);

            if (success)
                TextCopied?.Invoke();

            return success;
        }

        public void ApplySuggestion(Suggestion suggestion)
        {
            // While another apply is in progress, this request is dropped silently rather than
            // queued. The lock only guards the read of _suggestionApplyInProgress.
            lock (ApplyLock)
            {
                if (_suggestionApplyInProgress.IsSome)
                {
                    return;
                }
            }
            // Only suggestions whose context is a text alert can be applied here; any other
            // context type throws ArgumentOutOfRangeException.
            if (suggestion.Context is SuggestionContextTextAlert textAlert)
            {
                ApplyRenderableAlert(RenderableAlert.TextAlert(textAlert.Context), suggestion.AlternativeIndex, SuggestionApplyOrigin.LongFormCard, SDUIComponentType.ContentQuickFix);
                BusinessMetricTracker.LongFormQuickActionClick(ActionType.Apply);

                // The counter is keyed by the alert's outcome field.
                AddressedSuggestionCounter.Increment(textAlert.Context.Fields.Outcome);
            }
            else
            {
                throw new ArgumentOutOfRangeException();
            }
        }

        public void DismissAlert(TextAlert alert)
        {
            // The dismissal is recorded with the Hideish feedback origin, then counted against the
            // alert's outcome and reported as an Ignore quick action.
            Alerts.Dismiss(RenderableAlert.TextAlert(alert), FeedbackOrigin.Hideish);
            AddressedSuggestionCounter.Increment(alert.Fields.Outcome);
            BusinessMetricTracker.LongFormQuickActionClick(ActionType.Ignore);
        }

        public void LongFormCardSwitchView(FrameworkElement element, bool isCollapsed)
        {
            // Sets IsCollapsed on the ContentLongFormCardControl elements visited under the given
            // element. The second delegate is checked for each child and tests whether that
            // child's parent is itself a card control.
            element.VisitElements<ContentLongFormCardControl>(
                card => card.IsCollapsed = isCollapsed,
                child => (child as FrameworkElement)?.Parent is ContentLongFormCardControl);
        }
    }
}
