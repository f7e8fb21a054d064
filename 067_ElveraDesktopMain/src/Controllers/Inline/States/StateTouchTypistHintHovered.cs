/*
 * Acts as the inline state that is active while a touch typist hint is hovered. It builds an
 * InlineAlertController from the shared InlineContext and registers itself as that controller's
 * listener. Entering the state starts the controller and leaving it stops the controller. Hover
 * events keep this state. A finished alert, changed highlights, or a click on a highlighted hint
 * all return to StateIdle.
 */
using System.Collections.Generic;
using System.Windows;
using Elvera.Desktop.Main.Controllers.InlineAlert;
using Elvera.Desktop.Main.Controllers.OverlayMode;
using Elvera.Desktop.Main.UserInterface.Fluid;
using Elvera.Desktop.Main.UserInterface.Fluid.ViewModels;
using LanguageExt;
using Elvera.Domain.Models.Suggestions;
using Elvera.Domain.TextChecking.Suggestions.Feedback;
using Elvera.UI.Common.Views;

namespace Elvera.Desktop.Main.Controllers.Inline.States
{
    /// <summary>
    /// Every handler returns either a new State or null. Null names no next state.
    /// </summary>
    class StateTouchTypistHintHovered : State, IInlineAlertControllerListener
    {
        private readonly InlineContext _context;
        private readonly IInlineAlertController _inlineAlertController;

        public StateTouchTypistHintHovered(
            InlineContext context,
            TouchTypistHintViewModel touchTypistHintViewModel,
            IHighlightBoxView hoveredHighlightBoxView,
            IHighlightBoxView hoveredGroupView,
            UserInteractionType interactionType) : base()
        {
            _context = context;
            // The state passes itself as the listener, so the controller's callbacks, above all
            // OnFinished, come back into this state. The session id is mapped from the optional
            // session context, so it stays None when no session context exists.
            _inlineAlertController = new InlineAlertController(
                this,
                _context.Alerts,
                _context.SDUIApplication,
                _context.Dispatcher,
                _context.FluidWindowViewModel,
                _context.FluidWindow,
                touchTypistHintViewModel,
                hoveredHighlightBoxView,
                hoveredGroupView,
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

        /// <summary>
        /// The controller starts only when the state is entered, not when it is built. It is paired
        /// with OnStop in OnStateLeave, so the controller runs only while this state is current.
        /// </summary>
        public override State OnStateEnter()
        {
            _inlineAlertController.OnStart();

            return null;
        }

        /// <summary>
        /// Stops the controller that OnStateEnter started, whichever handler caused the transition
        /// away.
        /// </summary>
        public override void OnStateLeave()
        {
            _inlineAlertController.OnStop();
        }

        /// <summary>
        /// Mouse movement over other alerts is ignored while the hint is hovered, so hovering
        /// elsewhere does not switch state.
        /// </summary>
        public override State OnAlertMouseEnter(Option<HighlightGroupBaseViewModel> hoveredHighlightGroupViewModelOption, IHighlightBoxView hoveredHighlightBoxView, IHighlightBoxView hoveredGroupView)
        {
            return null;
        }

        public override State OnAlertMouseLeave(Option<HighlightGroupBaseViewModel> hoveredHighlightGroupViewModel)
        {
            return null;
        }

        /// <summary>
        /// A finished alert always returns to StateIdle. OnFinished routes the controller's own
        /// finish through this handler.
        /// </summary>
        public override State OnAlertFinished()
        {
            return new StateIdle(_context);
        }

        /// <summary>
        /// Any change to the highlights leaves the hint and returns to StateIdle, because the
        /// hovered box may no longer match the new highlights.
        /// </summary>
        public override State OnHighlightsChanged(IReadOnlyDictionary<string, IEnumerable<HighlightDetails>> highlights)
        {
            return new StateIdle(_context);
        }

        public override State OnAlertMouseClick(HighlightGroupAlertViewModel hoveredHighlightGroupViewModel)
        {
            // A click ends the state only when the overlay's highlighted group is a touch typist
            // hint. For example, if the highlighted group is any other view model, the result is
            // null and the hint stays.
            return _context.FluidWindowViewModel.HighlightOverlayViewModel.HighlightedGroup is TouchTypistHintViewModel
                ? new StateIdle(_context)
                : null;
        }

        /// <summary>
        /// This listener callback and the ones after it, apart from OnFinished, have empty bodies,
        /// so those controller actions cause no change of state here.
        /// </summary>
        public void OnAddToDictionary(RenderableAlert alert)
        {
        }

        public void OnApplySuggestion(Suggestion suggestion)
        {
        }

        public void OnRegisterApplySuggestion(RenderableAlert alert)
        {
        }

        public void OnDismiss(RenderableAlert alert, FeedbackOrigin origin)
        {
        }

        public void OnSetCitationStyle(RenderableAlert alert, string citationStyle, Point position)
        {
        }

        public void OnFinished()
        {
            // The controller's finish goes through Transition, not a direct return, so the state
            // machine gets the StateIdle that OnAlertFinished produces.
            Transition(x => x.OnAlertFinished());
        }

        public void OnTeaserMouseEnter()
        {
        }

        public void OnTeaserMouseLeave()
        {
        }

        public void OnCardMouseEnter()
        { }

        public void OnCardMouseLeave()
        { }
    }
}
