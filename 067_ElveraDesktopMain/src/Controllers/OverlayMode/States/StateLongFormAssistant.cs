/*
 * Models the overlay-mode state in which the long-form assistant is shown. Each public
 * constructor, or the keyboard factory, records how the assistant was opened, plus an optional
 * alert, card, forced feed mode or advanced-issues flag. The private constructor then builds a
 * LongFormAssistantUIController from the services in the shared OverlayModeContext. Event handlers
 * answer with the next State to move to, or null when no new state is produced. Hiding can come
 * from outside or from the controller's HideRequested event, and both go through OnAssistantHide.
 */
using LanguageExt;
using Elvera.Common.Reactive;
using Elvera.Desktop.Gnar;
using Elvera.Desktop.Main.Controllers.Assistant;
using Elvera.Desktop.Main.Controllers.Cheetah;
using Elvera.Desktop.Main.Controllers.LongFormAssistant;
using Elvera.Domain.Models.SDUI;
using Elvera.Domain.Models.Suggestions;
using Elvera.Domain.TextChecking;
using Elvera.Domain.TextChecking.Cheetah.Models;
using Elvera.UI.Classic.LongForm.ViewModels;
using Elvera.WebUI.ConnectorHostInboundNativeUX;
using static LanguageExt.Prelude;
using Elvera.Domain.TextChecking.Alerts;

namespace Elvera.Desktop.Main.Controllers.OverlayMode.States
{
    internal partial class StateLongFormAssistant : State
    {
        private readonly OverlayModeContext _context;
        private readonly LongFormAssistantUIController _longFormAssistantUIController;

        /// <summary>
        /// The initial alert, the initial card and the forced feed mode are each optional and
        /// default to None.
        /// </summary>
        private readonly Option<RenderableAlert> _initialAlert;
        private readonly Option<SDUIComponentId> _initialCard;
        private readonly Option<FeedMode> _maybeForcedFeedMode;
        private readonly bool _withAdvancedIssues;
        private readonly AssistantShowSource _assistantShowSource;

        /// <summary>
        /// Opening without a target counts as the shortcut hotkey. The other public constructors
        /// count as the alert main icon, and the keyboard factory counts as keyboard accessibility.
        /// </summary>
        public StateLongFormAssistant(OverlayModeContext context)
            : this(context, AssistantShowSource.ShortcutHotkey, None, None)
        {
        }

        public StateLongFormAssistant(OverlayModeContext context, Option<RenderableAlert> initialAlert)
            : this(context, AssistantShowSource.AlertMainIcon, initialAlert, None)
        {
        }


        public StateLongFormAssistant(OverlayModeContext context, Option<SDUIComponentId> maybeInitialCard)
            : this(context, AssistantShowSource.AlertMainIcon, None, maybeInitialCard)
        {
        }

        public StateLongFormAssistant(OverlayModeContext context, bool withAdvancedIssues)
            : this(context, AssistantShowSource.AlertMainIcon, None, None, withAdvancedIssues)
        {
        }

        /// <summary>
        /// Only this path sets a forced feed mode; it leaves the advanced-issues flag false.
        /// </summary>
        public StateLongFormAssistant(OverlayModeContext context, Option<RenderableAlert> initialAlert, Option<FeedMode> feedMode)
            : this(context, AssistantShowSource.AlertMainIcon, initialAlert, None, false, feedMode)
        {
        }

        public static StateLongFormAssistant CreateAssistantWithKeyboardMode(OverlayModeContext context)
        {
            return new StateLongFormAssistant(context, AssistantShowSource.KeyboardAccessibility, None, None);
        }

        private StateLongFormAssistant(
            OverlayModeContext context,
            AssistantShowSource assistantShowSource,
            Option<RenderableAlert> initialAlert,
            Option<SDUIComponentId> maybeInitialCard,
            bool withAdvancedIssues = false,
            Option<FeedMode> feedMode = default)
        {
            _context = context;
            _assistantShowSource = assistantShowSource;
            _initialAlert = initialAlert;
            _initialCard = maybeInitialCard;
            _withAdvancedIssues = withAdvancedIssues;
            _maybeForcedFeedMode = feedMode;
            // The controller belongs to this state and is created anew for each instance, so each
            // entry into long-form mode gets a fresh controller.
            _longFormAssistantUIController = new LongFormAssistantUIController(
                _context.AssistantWindowViewModel,
                _context.FluidWindowViewModel,
                _context.Alerts,
                _context.OptionsViewModelProvider,
                _context.ActiveCheckingContext,
                _context.SDUIApplication,
                _context.TextLengthProvider,
                _context.AssetManager,
                _context.Dispatcher,
                _context.LongFormSettingsProvider,
                _context.HighlightsProvider,
                _context.TaskRunner,
                _context.PremiumManager,
                _context.ActiveGButtonController,
                _context.AuthManager,
                _context.BusinessMetricTracker,
                _context.FeatureAvailabilityProvider,
                _context.CommonSettingsProvider,
                _context.FeedbackController,
                _context.HotkeyController,
                _context.Hotkeys.ClosePopupHotkey,
                _context.AssistantWindow,
                _context.AssistantViewModel,
                _context.InProductOnboardingManager,
                _context.DocumentRangeProcessingController,
                _context.Clipboard,
                _context.ElementFocusInfo,
                _context.Brand);
        }

        public override void OnStateLeave()
        {
            // The handler is removed before the controller stops, so a hide request raised while
            // stopping cannot start a transition from a state that is being left.
            _longFormAssistantUIController.HideRequested -= OnHideRequested;
            _longFormAssistantUIController.OnStop();
        }

        public override State? OnAssistantHide()
        {
            // If ResetForcedUiMode returns true, no new state is returned. Otherwise the assistant
            // hides by moving back to inline mode.
            if (ResetForcedUiMode()) return null;
            return new StateInline(_context);
        }

        public override State? OnGButtonClick()
        {
            // The hide metric is recorded before the forced-mode check, so a click is reported
            // even when it ends up producing no transition.
            _context.BusinessMetricTracker.AssistantHidden(Source.GwloMainIcon, UiTypeExtended.AssistantLongForm);
            if (ResetForcedUiMode()) return null;
            return new StateInline(_context);
        }

        public override State? OnDisableAssistantButtonClick()
        {
            return new StateDisable(_context);
        }

        public override State? OnAlertClicked(RenderableAlert alert)
        {
            // Clicking an alert is handled in place by the controller and never changes the state.
            _longFormAssistantUIController.OnTextAlertClicked(alert);
            return null;
        }

        public override State? OnSnippetTrigger(int triggeringSymbolPosition, string searchPattern)
        {
            return new StateSnippet(_context, triggeringSymbolPosition, searchPattern);
        }

        public override State? OnCheetahButtonClick()
        {
            // The expected Cheetah mode comes from the current text, whether extra text context is
            // available, and the current selection. The new state is then always tagged as opened
            // by the shortcut hotkey.
            var cheetahMode =
                CheetahModeHelper.GetExpectedCheetahMode(_context.ActiveCheckingContext.CurrentText.Value, _context.ActiveCheckingContext.HaveAdditionalTextContext,
                    _context.ActiveCheckingContext.CurrentSelection);
            return AssistantStateFactory.CreateStateCheetah(_context, cheetahMode, AssistantShowSource.ShortcutHotkey, None);
        }

        public override State? OnRevisionAssistantStateChanged(RevisionAssistantState state)
        {
            // Only the Hidden revision state matters here: it logs a Compat-sourced hide and moves
            // to the Inkwell assistant state. Every other value returns null.
            if (state == RevisionAssistantState.Hidden)
            {
                _context.BusinessMetricTracker.AssistantHidden(Source.Compat, UiTypeExtended.AssistantLongForm);
                return new StateAssistantInkwell(_context);
            }
            return null;
        }

        private void OnHideRequested()
        {
            // Controller-initiated hides go through Transition with OnAssistantHide, so they
            // follow the same forced-mode check and inline fallback as external hide events.
            Transition(x => x.OnAssistantHide());
        }

        private Option<SDUIComponent> GetCard(SDUIComponentId cardId)
        {
            // Looks the id up in the SDUI view model's components and returns None when no
            // component has that id.
            return _context.SDUIViewModel.Components.Lookup(cardId).ToOption();
        }

        private Option<RenderableAlert> FindAlert(AlertId alert)
        {
            // Searches only the regular alerts. The actions handler searches all renderable alerts
            // instead.
            return _context.Alerts.RegularAlerts.FindAlert(alert);
        }

        private void SwitchUiMode(FeedMode mode)
        {
            _context.AssistantViewModel.SwitchUiMode(mode);
        }
    }
}
