namespace Elvera.Domain.Models.Suggestions {
    /// <summary>
    /// The category an alert belongs to; the Misc kinds group premium alerts on the upgrade card.
    /// </summary>
    public enum OutcomeKind {
        Correctness,
        Clarity,
        Engagement,
        Tone,
        StyleGuide,
        Plagiarism,
        MeaningChange,
        CorrectnessMisc,
        ClarityMisc,
        EngagementMisc,
        DeliverabilityMisc,
        FormattingMisc
    }
}
