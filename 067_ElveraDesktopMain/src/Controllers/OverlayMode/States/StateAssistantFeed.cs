/*
 * Holds the overlay state that shows the assistant as an SDUI feed. The constructors record how,
 * and on what, the feed should open, and the private constructor builds an AssistantFeedController
 * from the shared OverlayModeContext services and hotkeys. A clicked alert is mapped to the feed
 * card that references it and passed to the controller by that card's origin id. Leaving
 * unsubscribes from CloseRequested and stops the controller. A close request is queued on the
 * dispatcher and then takes the same hide path as OnAssistantHide, while other events return the
 * same next states as the plain assistant state.
 */
using System.Linq;
using System.Windows;
using DynamicData;
using Elvera.Common.Diagnostics.Metrics;
using Elvera.Desktop.Gnar;
using Elvera.Desktop.Main.Controllers.Assistant;
using Elvera.Desktop.Main.Controllers.Cheetah;
using Elvera.Domain.Models.SDUI;
using Elvera.Domain.Models.Suggestions;
using Elvera.Domain.SDUI.Experiments;
using Elvera.Domain.TextChecking;
using Elvera.SDUI.Core;
using Elvera.UI.SDUI.Feed;
using Elvera.WebUI;
using Elvera.WebUI.ConnectorHostInboundNativeUX;
using LanguageExt;
using SuggestionsModule = Elvera.Desktop.Main.Controllers.Assistant;
using TextChecking = Elvera.Domain.TextChecking;

namespace Elvera.Desktop.Main.Controllers.OverlayMode.States;

internal class StateAssistantFeed : State
{
    private readonly OverlayModeContext _context;
    private readonly IAssistantFeedController _assistantFeedController;
    private readonly AssistantShowSource _assistantShowSource;
    private readonly Option<RenderableAlert> _initialAlert;
    private readonly Option<SDUIComponentId> _initialCard;
    private readonly Option<SDUIFeedId> _initialFeedId;
    /// <summary>
    /// None means no preference was given, which is distinct from Some(false).
    /// </summary>
    private readonly Option<bool> _showAdvancedIssuesCard;

    /// <summary>
    /// Opening by the user starts with no alert, card, feed or advanced-issues preference.
    /// </summary>
    public StateAssistantFeed(OverlayModeContext context) : this(context, AssistantShowSource.UserTriggered,
        Option<RenderableAlert>.None, Option<SDUIComponentId>.None, Option<bool>.None, Option<SDUIFeedId>.None)
    {
    }

    public StateAssistantFeed(OverlayModeContext context,
        Option<RenderableAlert> initialAlert) : this(context, AssistantShowSource.OtherReason, initialAlert,
        Option<SDUIComponentId>.None, Option<bool>.None, Option<SDUIFeedId>.None)
    {
    }

    /// <summary>
    /// Opening on a card can also name the feed it belongs to. Both are optional.
    /// </summary>
    public StateAssistantFeed(OverlayModeContext context, Option<SDUIComponentId> maybeInitialCard,
        Option<SDUIFeedId> maybeFeedId) : this(context, AssistantShowSource.OtherReason, Option<RenderableAlert>.None,
        maybeInitialCard, Option<bool>.None, maybeFeedId)
    {
    }

    /// <summary>
    /// Only the advanced-issues preference is set; the show source is OtherReason.
    /// </summary>
    public StateAssistantFeed(OverlayModeContext context, Option<bool> showAdvancedIssuesCard)
        : this(context, AssistantShowSource.OtherReason, Option<RenderableAlert>.None,
        Option<SDUIComponentId>.None, showAdvancedIssuesCard, Option<SDUIFeedId>.None)
    {
    }

    private StateAssistantFeed(OverlayModeContext context, AssistantShowSource assistantShowSource,
        Option<RenderableAlert> initialAlert, Option<SDUIComponentId> maybeInitialCard,
        Option<bool> showAdvancedIssuesCard, Option<SDUIFeedId> maybeFeedId)
    {
        _context = context;
        _assistantShowSource = assistantShowSource;
        _initialAlert = initialAlert;
        _initialCard = maybeInitialCard;
        _initialFeedId = maybeFeedId;
        _showAdvancedIssuesCard = showAdvancedIssuesCard;
        // Each state builds its own controller, fed with context services and the close, accept
        // and dismiss hotkeys.
        _assistantFeedController = new AssistantFeedController(
             _context.Dispatcher,
            _context.SDUIApplication,
            _context.AssistantWindowViewModel,
            _context.ActiveCheckingContext,
            _context.Highlights,
            _context.WebOnboardingOperations,
            _context.InitialCardDecider,
            _context.SDUINativeControlFactory,
            _context.BusinessMetricTracker,
            _context.TaskRunner,
            _context.Alerts,
            _context.ActiveGButtonController.Context.ActiveGButtonViewModel.AlertCounts,
            _context.HotkeyController,
            _context.Hotkeys.ClosePopupHotkey,
            _context.Hotkeys.AcceptSuggestionHotkey,
            _context.Hotkeys.DismissSuggestionHotkey,
            _context.FeatureAvailabilityProvider);
    }

    /// <summary>
    /// This yields the current feed's cards, or an empty SourceList when no feed is current, so
    /// callers can search without a None check. For example, with no current feed, OnAlertClicked
    /// finds nothing and calls nothing.
    /// </summary>
    private IObservableList<SDUIFeedCard> SduiCards =>
        _context.SDUIApplication.Feeds.CurrentFeed.Value
             .Map(feed => feed.Cards)
             .IfNone(() => new SourceList<SDUIFeedCard>());

    /// <summary>
    /// This matches the default opening except that the show source is Keyboard.
    /// </summary>
    public static StateAssistantFeed CreateAssistantWithKeyboardMode(OverlayModeContext context) =>
        new StateAssistantFeed(context, AssistantShowSource.Keyboard, Option<RenderableAlert>.None,
            Option<SDUIComponentId>.None, Option<bool>.None, Option<SDUIFeedId>.None);

    public override void OnStateLeave()
    {
        // Unsubscribing before OnStop keeps a close request raised after this point from reaching
        // a state already left.
        _assistantFeedController.CloseRequested -= AssistantFeedControllerOnCloseRequested;
        _assistantFeedController.OnStop();
    }

    public override State OnAssistantHide()
    {
        return new StateInline(_context);
    }

    public override State OnGButtonClick()
    {
        // The hide is recorded as UserScrolling; the other hide paths here record nothing.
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
        // Takes the first card whose origin references the alert id and passes that card's origin
        // id to the controller. If no card references the alert, nothing happens.
        SduiCards.Items
             .Find(component => component.Origin.ReferencedAlerts.Contains(alert.Id.Value))
             .Iter(component => _assistantFeedController.OnSuggestionClicked(component.Origin.Id));
        return null;
    }

    public override State OnSnippetTrigger(int triggeringSymbolPosition, string searchPattern) 
        => new StateSnippet(_context, triggeringSymbolPosition, searchPattern);

    public override State OnCheetahButtonClick()
    {
        // The entry point is chosen from the current text, the extra-context flag and the
        // selection, the same way as in StateAssistant.
        var cheetahEntryPoint = CheetahModeHelper.GetExpectedCheetahMode(
            _context.ActiveCheckingContext.CurrentText.Value,
            _context.ActiveCheckingContext.HaveAdditionalTextContext,
            _context.ActiveCheckingContext.CurrentSelection);
        return AssistantStateFactory.CreateStateCheetah(_context, cheetahEntryPoint);
    }

    public override State? OnRevisionAssistantStateChanged(RevisionAssistantState state)
    {
        // Only Disabled switches to StateAssistantInkwell, after recording an inactivity hide;
        // other values keep the feed.
        if (state == RevisionAssistantState.Disabled)
        {
            _context.BusinessMetricTracker.AssistantHidden(Source.InActivityCheck, UiTypeExtended.Unknow);
            return new StateAssistantInkwell(_context);
        }

        return null;
    }

    private void AssistantFeedControllerOnCloseRequested()
    {
        // The transition is queued on the dispatcher instead of running inside the event handler.
        // It then resolves through OnAssistantHide to StateInline.
        _context.Dispatcher.InvokeAsync(() => Transition(x => x.OnAssistantHide()));
    }

    /// <summary>
    /// Uses the same card lookup as OnAlertClicked and returns the matching card's origin id, or
    /// None when no card references the alert.
    /// </summary>
    private Option<SDUIComponentId> GetComponentIdForDeferredAlert(RenderableAlert alert) =>
        SduiCards.Items.Find(card => card.Origin.ReferencedAlerts.Contains(alert.Id.Value))
             .Map(card => card.Origin.Id);
}
