/*
 * Base of the assistant states. Each event handler returns the next state, or null to stay. Every
 * default returns null except OnStop, which moves to a new StateFinal, so every state that does
 * not override it ends on stop. Subclasses override only the events they handle.
 */
using Elvera.Desktop.Main.Alerts;
using Elvera.Domain.Models.Suggestions;
using Elvera.UI.Classic.ToneDetector.Models;
using Elvera.Utils.StateMachine;
using System.Collections.Generic;

namespace Elvera.Desktop.Main.Controllers.Assistant.States;

internal abstract class State : StateBase<State>
{
    public virtual State? OnStart() => null;

    /// <summary>
    /// The one non-null default, which ends the session from any state that does not override it.
    /// </summary>
    public virtual State? OnStop() => new StateFinal();

    public virtual State? OnApplySuggestion(Suggestion suggestion) => null;

    public virtual State? OnDismissAlert() => null;

    public virtual State? OnAddToDictionary() => null;

    public virtual State? OnAllEmotionsFeedbackReceived() => null;

    public virtual State? OnTryGetNext() => null;

    /// <summary>
    /// Spelled OntTryGetPrevious; overrides and callers must use the same spelling.
    /// </summary>
    public virtual State? OntTryGetPrevious() => null;

    public virtual State? OnTransitionOver() => null;

    public virtual State? OnUpdateAlerts(IRenderableAlertCollection? alerts, IEnumerable<HiddenAlert>? hiddenAlerts) =>
        null;

    public virtual State? OnSelectCard(RenderableAlert alert) => null;

    public virtual State? OnEmotionDetected(EmotionList emotion) => null;

    public virtual State? OnEmotionLost() => null;

    public virtual State? OnShowToneDetector() => null;

    public virtual State? OnShowLearnMore() => null;

    public virtual State? OnGoBackFromSideCard() => null;

    public virtual State? OnAcknowledgeAlert(RenderableAlert alert, bool wasAcknowledged) => null;

    public virtual State? OnRemoveLocalAlert(string alertId) => null;

    public virtual State? OnNotify(string controlId, string actionType) => null;
}
