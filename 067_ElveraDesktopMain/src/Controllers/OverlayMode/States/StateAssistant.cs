/*
 * Holds the overlay state in which the assistant panel is shown. The constructors and factories
 * fix how the panel should open, and the private constructor builds an AssistantUIController from
 * the shared OverlayModeContext. OnStateEnter starts the controller and OnStateLeave stops it.
 * Event overrides either forward to the controller and return no next state, or return a new state
 * built on the same context, such as StateInline, StateDisable, StateSnippet,
 * StateAssistantInkwell or a state from AssistantStateFactory. The controller calls back through
 * OnHideRequested, which uses the same hide path as an outside request.
 */
using System.Windows;
using LanguageExt;
using SuggestionsModule = Elvera.Desktop.Main.Controllers.Assistant;
using Elvera.Desktop.Gnar;
using Elvera.Desktop.Main.Controllers.Cheetah;
using Elvera.Domain.Models.SDUI;
using Elvera.Domain.Models.Suggestions;
using Elvera.Domain.TextChecking;
using Elvera.WebUI;
using Elvera.WebUI.ConnectorHostInboundNativeUX;
using TextChecking = Elvera.Domain.TextChecking;

namespace Elvera.Desktop.Main.Controllers.OverlayMode.States;

/// <summary>
///     Creates and opens sidebar from inline overlay <see cref="StateInline" />.
///     Toggles sub-state of assistant <see cref="StateAssistant" /> like suggestion view / emotion view.
/// </summary>
internal class StateAssistant : State, SuggestionsModule.IAssistantControllerListener
{
    private readonly OverlayModeContext _context;
    private readonly SuggestionsModule.AssistantUIController _assistantUIController;
    /// <summary>
    /// This is the alert to open on. It is None for the user, keyboard and card entry points.
    /// </summary>
    private readonly Option<RenderableAlert> _initialAlert;
    private readonly bool _withEmotionCardOpened;
    private readonly bool _withAdvancedIssues;
    private readonly AssistantShowSource _assistantShowSource;
    /// <summary>
    /// This card's alert is looked up on entry, but only when no initial alert was given.
    /// </summary>
    private readonly Option<SDUIComponentId> _initialCard;
    /// <summary>
    /// Opening by the user preselects neither an alert nor a card.
    /// </summary>
    public StateAssistant(OverlayModeContext context) : this(context, AssistantShowSource.UserTriggered,
        Option<RenderableAlert>.None, Option<SDUIComponentId>.None)
    {
    }

    /// <summary>
    /// Opening on a given alert is recorded as OtherReason rather than UserTriggered.
    /// </summary>
    public StateAssistant(OverlayModeContext context,
        Option<RenderableAlert> initialAlert) : this(context, AssistantShowSource.OtherReason, initialAlert,
        Option<SDUIComponentId>.None)
    {
    }

    public StateAssistant(OverlayModeContext context, Option<SDUIComponentId> maybeInitialCard)
        : this(context, AssistantShowSource.OtherReason, Option<RenderableAlert>.None, maybeInitialCard)
    {
    }

    /// <summary>
    /// Every public entry point ends here. Both flags default to false, so only the factories below
    /// set them.
    /// </summary>
    private StateAssistant(OverlayModeContext context, AssistantShowSource assistantShowSource,
        Option<RenderableAlert> initialAlert, Option<SDUIComponentId> maybeInitialCard,
        bool withEmotionCardOpened = false, bool withAdvancedIssues = false)
    {
        _context = context;
        _assistantShowSource = assistantShowSource;
        _initialAlert = initialAlert;
        _initialCard = maybeInitialCard;
        _withEmotionCardOpened = withEmotionCardOpened;
        _withAdvancedIssues = withAdvancedIssues;

        // A fresh controller is built for each state instance, and this state is passed as its
        // listener.
        _assistantUIController = new SuggestionsModule.AssistantUIController(this,
            _context.Alerts, _context.ElementFocusInfo, _context.Dispatcher,
            _context.EditFieldController, _context.HighlightsProvider,
            _context.FluidWindowViewModel, _context.AssistantWindow,
            _context.AssistantWindowViewModel, _context.BusinessMetricTracker,
            _context.PremiumManager, _context.ActiveGButtonController, _context.EmotionController,
            _context.AuthManager, _context.WebOnboardingOperations,
            _context.ActiveCheckingContext, _context.ToneDetectorViewModel,
            _context.FeatureAvailabilityProvider, _context.AddressedSuggestionsCounter,
            _context.AssetManager, _context.OptionsViewModelProvider, _context.TaskRunner,
            _context.CommonSettingsProvider, _context.SDUIControlProvider,
            _context.SDUIActionsProvider, _context.Clipboard, _context.Brand);
    }

    /// <summary>
    /// The panel's controller, which the assistant's cards act through.
    /// </summary>
    internal SuggestionsModule.AssistantUIController Controller => _assistantUIController;

    /// <summary>
    /// This is user-triggered, with the emotion card open from the start.
    /// </summary>
    public static StateAssistant CreateAssistantWithEmotionCardOpened(OverlayModeContext context)
        => new StateAssistant(context, AssistantShowSource.UserTriggered, Option<RenderableAlert>.None,
            Option<SDUIComponentId>.None, withEmotionCardOpened: true);

    public static StateAssistant CreateAssistantWithKeyboardMode(OverlayModeContext context) =>
        new StateAssistant(context, AssistantShowSource.Keyboard, Option<RenderableAlert>.None,
            Option<SDUIComponentId>.None);

    /// <summary>
    /// This counts as OtherReason, with the advanced issues card open.
    /// </summary>
    public static StateAssistant CreateAssistantWitAdvancedIssuesCardOpened(OverlayModeContext context) =>
        new StateAssistant(context, AssistantShowSource.OtherReason, Option<RenderableAlert>.None,
            Option<SDUIComponentId>.None, withAdvancedIssues: true);

    /// <summary>
    /// Opens the assistant on the initial alert, or on the alert of the initial card.
    /// </summary>
    public override State? OnStateEnter()
    {
        // An explicit alert wins. With neither an alert nor a card, the None alert passes through.
        // GetAlert runs only when a card is given without an alert, and it can still yield None if
        // no regular alert carries that card.
        var initialAlert = _initialAlert.IsSome || _initialCard.IsNone ? _initialAlert : GetAlert();
        _assistantUIController.OnStart(_assistantShowSource, initialAlert, _withEmotionCardOpened, _withAdvancedIssues);
        return null;
    }

    public override void OnStateLeave()
    {
        // Each state owns its controller, so the controller is stopped on every exit from this
        // state.
        _assistantUIController.OnStop();
    }

    public override State OnAssistantHide()
    {
        return new StateInline(_context);
    }

    public override State OnGButtonClick()
    {
        // The hide is recorded as UserScrolling before returning to the inline view;
        // OnAssistantHide records nothing.
        _context.BusinessMetricTracker.AssistantHidden(Source.UserScrolling, UiTypeExtended.Unknow);
        return new StateInline(_context);
    }

    public override State OnEmotionButtonClick()
    {
        return new StateInline(_context);
    }

    public override State OnDisableAssistantButtonClick()
    {
        return new StateDisable(_context);
    }

    public override State? OnAlertClicked(RenderableAlert alert)
    {
        // The click is handled inside the open panel, so no new state is returned.
        _assistantUIController.OnAlertClicked(alert);
        return null;
    }

    public override State OnSnippetTrigger(int triggeringSymbolPosition, string searchPattern) 
        => new StateSnippet(_context, triggeringSymbolPosition, searchPattern);

    public override State OnCheetahButtonClick()
    {
        // The cheetah entry point is chosen from the current text, from whether extra text context
        // exists, and from the current selection.
        var cheetahEntryPoint = CheetahModeHelper.GetExpectedCheetahMode(
            _context.ActiveCheckingContext.CurrentText.Value,
            _context.ActiveCheckingContext.HaveAdditionalTextContext,
            _context.ActiveCheckingContext.CurrentSelection);
        return AssistantStateFactory.CreateStateCheetah(_context, cheetahEntryPoint);
    }

    public override State? OnRevisionAssistantStateChanged(RevisionAssistantState state)
    {
        // Only Disabled leaves this state. It records an inactivity hide and switches to
        // StateAssistantInkwell; any other value keeps the panel open.
        if (state == RevisionAssistantState.Disabled)
        {
            _context.BusinessMetricTracker.AssistantHidden(Source.InActivityCheck, UiTypeExtended.Unknow);
            return new StateAssistantInkwell(_context);
        }

        return null;
    }

    public void OnHideRequested()
    {
        // The controller calls this. It goes through Transition to OnAssistantHide, so it ends in
        // StateInline like any other hide.
        Transition(x => x.OnAssistantHide());
    }

    private Option<RenderableAlert> GetAlert()
    {
        // Returns the first regular alert whose Sdui root id equals the initial card. An alert
        // without Sdui maps to None, and that never matches here because the card is Some whenever
        // this runs.
        return _context.Alerts.RegularAlerts.Find(alert =>
                 alert.Sdui is var root && root.Map(root => root.Id) == _initialCard);
    }
}
