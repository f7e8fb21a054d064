/*
 * Closed record hierarchy for the touch typist's states: idle, scheduled, triggered with a
 * correlation id, and suggested.
 */
using Elvera.Common.Reactive;
using Elvera.Domain.Models.Suggestions.TouchTypist;
using Elvera.Common.Data;

namespace Elvera.Domain.TextChecking.TouchTypist;

public abstract record TouchTypistState;

public record TouchTypistIdleState() : TouchTypistState;

public record TouchTypistScheduledState() : TouchTypistState;

public record TouchTypistTriggeredState(Elvera.Domain.Models.Suggestions.TouchTypist.TouchTypistCorrelationId CorrelationId) :
	TouchTypistState;

/// <summary>
/// Keeps the correlation id and adds the observable replacement and paragraph texts, plus the range
/// the replacement covers.
/// </summary>
public record TouchTypistSuggestedState(Elvera.Domain.Models.Suggestions.TouchTypist.TouchTypistCorrelationId CorrelationId, Elvera.Common.Reactive.IObservableProperty<string> ReplacementText, Elvera.Common.Reactive.IObservableProperty<string> CurrentParagraphText, Elvera.Common.Data.Range ScopeOfReplacement) :
	TouchTypistState;
