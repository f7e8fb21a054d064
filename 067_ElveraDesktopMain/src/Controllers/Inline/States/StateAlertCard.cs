using System.Collections.Generic;
using System.Windows;
using Elvera.Desktop.Main.Controllers.InlineAlert;
using Elvera.Desktop.Main.Controllers.OverlayMode;
using Elvera.Desktop.Main.UserInterface.Fluid.ViewModels;
using Elvera.Domain.Models.Suggestions;
using Elvera.Domain.TextChecking.Suggestions.Feedback;
using LanguageExt;

namespace Elvera.Desktop.Main.Controllers.Inline.States
{
    /// <summary>
    /// The inline card of one alert is open: its actions change the field and the alerts, and its
    /// end, or a change of the alerts under it, closes it.
    /// </summary>
    internal class StateAlertCard : State, IInlineAlertControllerListener
    {
        private readonly InlineContext _context;
        private readonly HighlightGroupAlertViewModel _group;
        private readonly IInlineAlertController _inlineAlertController;

        public StateAlertCard(InlineContext context, HighlightGroupAlertViewModel group, UserInteractionType interactionType)
        {
            _context = context;
            _group = group;
            _inlineAlertController = new InlineAlertController(
                this,
                _context.Alerts,
                _context.SDUIApplication,
                _context.Dispatcher,
                _context.FluidWindowViewModel,
                _context.FluidWindow,
                group,
                null,
                null,
                _context.ElementInfo,
                _context.OverlayModeSwitcher,
                _context.SettingsController,
                _context.FeedbackController,
                _context.FeatureAvailabilityProvider,
                _context.WindowFactory,
                _context.TaskRunner,
                _context.AssetManager,
                _context.WebOnboardingOperations,
                _context.CommonSettingsProvider,
                _context.BusinessMetricTracker,
                _context.InProductOnboardingManager,
                _context.AssistantWindow,
                _context.AuthManager,
                _context.SignedOutStateProvider,
                _context.ActiveCheckingContext,
                _context.ActiveCheckingContext.SessionContext.Map(ctx => ctx.SessionId),
                _context.VBarsController,
                _context.CapiFeedbackServiceProvider,
                interactionType,
                _context.Clipboard,
                _context.TouchTypistController,
                _context.SnippetManager,
                _context.WinApi,
                _context.Brand);
        }

        public override State? OnStateEnter()
        {
            _context.FluidWindowViewModel.HighlightOverlayViewModel.HighlightedGroup = _group;
            _inlineAlertController.OnStart();
            return null;
        }

        public override void OnStateLeave()
        {
            _inlineAlertController.OnStop();
        }

        /// <summary>
        /// Another underline's click opens its own card instead.
        /// </summary>
        public override State? OnAlertMouseClick(HighlightGroupAlertViewModel hoveredHighlightGroupViewModel) =>
            hoveredHighlightGroupViewModel.Alert.Id == _group.Alert.Id
                ? null
                : new StateAlertCard(_context, hoveredHighlightGroupViewModel, UserInteractionType.Click);

        public override State OnAlertClicked(RenderableAlert alert) =>
            new StateAlertCard(_context, new HighlightGroupAlertViewModel(alert, true, false, false, false, false),
                UserInteractionType.Keyboard);

        public override State OnAlertFinished() => new StateIdle(_context);

        /// <summary>
        /// The card stays while its alert is still in the text.
        /// </summary>
        public override State? OnHighlightsChanged(IReadOnlyDictionary<string, IEnumerable<HighlightDetails>> highlights) =>
            highlights.ContainsKey(_group.Alert.Id.Value) ? null : new StateIdle(_context);

        public void OnAddToDictionary(RenderableAlert alert) => _context.Alerts.AddToDictionary(alert);

        public void OnApplySuggestion(Suggestion suggestion) => _context.Alerts.ApplySuggestion(_group.Alert, suggestion);

        public void OnRegisterApplySuggestion(RenderableAlert alert)
        {
        }

        public void OnDismiss(RenderableAlert alert, FeedbackOrigin origin) => _context.Alerts.Dismiss(alert, origin);

        public void OnSetCitationStyle(RenderableAlert alert, string citationStyle, Point position)
        {
        }

        public void OnFinished() => Transition(x => x.OnAlertFinished());

        public void OnTeaserMouseEnter()
        {
        }

        public void OnTeaserMouseLeave()
        {
        }

        public void OnCardMouseEnter()
        {
        }

        public void OnCardMouseLeave()
        {
        }
    }
}
