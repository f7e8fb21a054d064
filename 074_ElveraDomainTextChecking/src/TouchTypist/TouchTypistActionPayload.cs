/*
 * Immutable payload records for touch-typist actions, all deriving from one abstract base so a
 * consumer can branch on the concrete type. Records compare by value, and LanguageExt's Seq keeps
 * timing lists immutable.
 */
using LanguageExt;
using Elvera.Domain.TextChecking.TouchTypist.Enums;

namespace Elvera.Domain.TextChecking.TouchTypist;

public abstract record TouchTypistActionPayload;

public record ApplyPayload(
    TouchTypistActionLocation Location,
    Seq<TouchTypistEventTiming> Timings
) : TouchTypistActionPayload;

/// <summary>
/// RevertPayload and RevertLookPayload share RevertId, but only RevertPayload also carries a
/// location.
/// </summary>
public record RevertPayload(
    int RevertId,
    TouchTypistActionLocation Location
) : TouchTypistActionPayload;

public record RevertLookPayload(
    int RevertId
) : TouchTypistActionPayload;

public record CardPreviewLookedPayload(
    Seq<TouchTypistEventTiming> Timings
) : TouchTypistActionPayload;

public record AppearedPayload(
    Seq<TouchTypistEventTiming> Timings
) : TouchTypistActionPayload;

public record SkippedPayload(
    Seq<TouchTypistEventTiming> Timings
) : TouchTypistActionPayload;

public record TooltipInfoPressedPayload(
    TouchTypistActionLocation Location
) : TouchTypistActionPayload;

/// <summary>
/// These three payloads hold only a PreviewId. Record equality also compares the runtime type, so
/// payloads of different types with the same id are unequal.
/// </summary>
public record IndividualPreviewLookPayload(
    int PreviewId
) : TouchTypistActionPayload;

public record IndividualPreviewApplyPayload(
    int PreviewId
) : TouchTypistActionPayload;

public record IndividualPreviewDismissPayload(
    int PreviewId
) : TouchTypistActionPayload;
