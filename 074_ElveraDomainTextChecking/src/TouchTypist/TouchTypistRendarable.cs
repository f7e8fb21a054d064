/*
 * Wraps a touch-typist preview or reversion, each with an integer text shift, under one abstract
 * base record.
 */
using Elvera.Domain.Models.Suggestions.TouchTypist;

namespace Elvera.Domain.TextChecking.TouchTypist;

/// <summary>
/// Has no members, so callers can hold either kind through this one type.
/// </summary>
public abstract record TouchTypistRendarable
{
}

public record TouchTypistPreviewRendarable(Preview Preview, int ShiftInText) : TouchTypistRendarable;

public record TouchTypistRevertRendarable(Reversion Revert, int ShiftInText) : TouchTypistRendarable;
