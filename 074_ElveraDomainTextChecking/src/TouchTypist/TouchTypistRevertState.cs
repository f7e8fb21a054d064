/*
 * Pairs a revert with its text revision, a generation number and an old flag.
 */
namespace Elvera.Domain.TextChecking.TouchTypist;

public record TouchTypistRevertState(
    Elvera.Domain.Models.Suggestions.TouchTypist.TouchTypistRevert Reversion,
    bool IsOld,
    uint Generation,
    Elvera.Common.Data.TextRevision TextRevision
);
