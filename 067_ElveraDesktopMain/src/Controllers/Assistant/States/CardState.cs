/*
 * The state in which a card is shown. Each event is handed to the matching AssistantContext
 * method. When that method returns transition arguments, the machine moves to a TransitionState
 * built from them; a null result keeps CardState. On entry it marks the revision view model's
 * transition as finished. OnStart is not overridden, and OnStop comes from the base, which moves
 * to StateFinal.
 */
using Elvera.Desktop.Main.Alerts;
using Elvera.Domain.Models.Suggestions;
using Elvera.UI.Classic.RevisionPopup.Controls;
using Elvera.UI.Classic.ToneDetector.Models;
using System;
using System.Collections.Generic;

namespace Elvera.Desktop.Main.Controllers.Assistant.States;

internal class CardState : State
{
    private readonly AssistantContext _context;

    public CardState(AssistantContext context)
    {
        _context = context;
    }

    public override State? OnStateEnter()
    {
        // The null-conditional call skips this when the context has no revision view model.
        // Returning null requests no follow-up state.
        _context.RevisionViewModel?.SetTransitionFinished();
        return null;
    }

    public override State? OnApplySuggestion(Suggestion suggestion) => GetNextState(() => _context.ApplySuggestion(suggestion));

    public override State? OnDismissAlert() => GetNextState(() => _context.DismissAlert());

    public override State? OnAddToDictionary() => GetNextState(() => _context.AddToDictionary());

    public override State? OnRemoveLocalAlert(string alertId) => GetNextState(() => _context.RemoveLocalAlert(alertId));

    public override State? OnAllEmotionsFeedbackReceived() => GetNextState(() => _context.AllEmotionsFeedbackReceived());

    public override State? OnTryGetNext() => GetNextState(() => _context.TryGetNext());

    public override State? OntTryGetPrevious() => GetNextState(() => _context.TryGetPrevious());

    /// <summary>
    /// Ignored while a card is shown. This matches the base default, so the override changes
    /// nothing.
    /// </summary>
    public override State? OnTransitionOver() => null;

    public override State? OnUpdateAlerts(IRenderableAlertCollection? alerts, IEnumerable<HiddenAlert>? hiddenAlerts) =>
        GetNextState(() => _context.UpdateAlerts(alerts, hiddenAlerts));

    public override State? OnSelectCard(RenderableAlert alert) => GetNextState(() => _context.SelectCard(alert));

    public override State? OnEmotionDetected(EmotionList emotion) => GetNextState(() => _context.OnEmotionDetected(emotion));

    public override State? OnEmotionLost() => GetNextState(() => _context.OnEmotionLost());

    public override State? OnShowToneDetector() => GetNextState(() => _context.OnShowToneDetector());

    public override State? OnShowLearnMore() => GetNextState(() => _context.OnShowLearnMore());

    public override State? OnGoBackFromSideCard() => GetNextState(() => _context.OnGoBackFromSideCard());

    public override State? OnAcknowledgeAlert(RenderableAlert alert, bool wasAcknowledged) =>
        GetNextState(() => _context.OnAcknowledgeAlert(alert, wasAcknowledged));

    public override State? OnNotify(string controlId, string actionType) =>
        GetNextState(() => _context.OnNotify(controlId, actionType));

    /// <summary>
    /// Runs the context action at most once. For example, if ApplySuggestion returns arguments, the
    /// result is a new TransitionState with them, while a null func or null arguments yield null,
    /// so the state stays unchanged.
    /// </summary>
    private State? GetNextState(Func<TransitionArgs?>? func)
    {
        var transitionArgs = func?.Invoke();
        return transitionArgs != null ? new TransitionState(_context, transitionArgs) : null;
    }
}
