using LanguageExt;

namespace Elvera.Domain.Models.Suggestions {
    /// <summary>
    /// What the cards show of an alert beside its suggestions: texts, category, tone and premium
    /// marks.
    /// </summary>
    public class AdditionalAlertFields {
        public OutcomeKind Outcome { get; init; }

        public string Title { get; init; }

        /// <summary>
        /// The text the alert highlights in the document.
        /// </summary>
        public string HighlightText { get; init; }

        public string Explanation { get; init; }

        public string Details { get; init; }

        public string Examples { get; init; }

        /// <summary>
        /// Set on tone alerts only, with the emoji that pictures the tone.
        /// </summary>
        public Option<string> Tone { get; init; }

        public Option<string> Emoji { get; init; }

        /// <summary>
        /// A premium suggestion unlocked for a free user.
        /// </summary>
        public bool IsFreePremium { get; init; }

        /// <summary>
        /// "premium" or "trial" when the card's premium footer names one of them.
        /// </summary>
        public string PremiumYellowFooterVariant { get; init; }

        /// <summary>
        /// The short title of the alert's mini card.
        /// </summary>
        public string MinicardTitle { get; init; }

        /// <summary>
        /// The checking service's name of the alert's rule.
        /// </summary>
        public string PName { get; init; }

        public bool IsStandWithUkraine { get; init; }

        /// <summary>
        /// A premium suggestion unlocked inline (on its underline) rather than on a card.
        /// </summary>
        public bool IsInlineFreePremium { get; init; }

        /// <summary>
        /// An alert that improves the text's tone, shown on the tone card rather than among the
        /// suggestions.
        /// </summary>
        public bool IsToneImprovement { get; init; }

        /// <summary>
        /// The alert's word can be added to the user's dictionary.
        /// </summary>
        public bool HasAddToDictinary { get; init; }

        /// <summary>
        /// Set on alerts that rewrite a whole sentence, with the kind of rewrite.
        /// </summary>
        public Option<string> FullSentenceRewriteType { get; init; }
    }
}
