/*
 * Records describing what the touch typist can render: a preview or a revert, each paired with the
 * text revision it belongs to, or a bare changed range.
 */
using Elvera.Common.Data;
namespace Elvera.Domain.TextChecking.TouchTypist;

public abstract record TouchTypistRenderable;

public record TouchTypistPreviewRenderable(
    Elvera.Domain.Models.Suggestions.TouchTypist.TouchTypistPreview Preview,
    TextRevision TextRevision
) : TouchTypistRenderable;

public record TouchTypistRevertRenderable(
    Elvera.Domain.Models.Suggestions.TouchTypist.TouchTypistRevert Revert,
    TextRevision TextRevision
) : TouchTypistRenderable;

public record TouchTypistChangeRangeRenderable(Range RangeOfChange) :
	TouchTypistRenderable;
