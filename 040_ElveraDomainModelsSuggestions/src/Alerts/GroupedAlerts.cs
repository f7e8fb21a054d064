namespace Elvera.Domain.Models.Suggestions {
    /// <summary>
    /// How many alerts of one category there are.
    /// </summary>
    public class GroupedAlerts {
        public GroupedAlerts(OutcomeKind outcome, int count) {
            Outcome = outcome;
            Count = count;
        }

        public OutcomeKind Outcome { get; }

        public int Count { get; }
    }
}
