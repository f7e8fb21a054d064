using System;

namespace Elvera.Domain.TextChecking.Cheetah.Models {
    /// <summary>
    /// How many prompts the user has left of the allocation, and when it refills.
    /// </summary>
    public class CheetahUsage {
        public CheetahUsage(int promptsAllocated, int promptsRemaining, DateTimeOffset refillDate) {
            PromptsAllocated = promptsAllocated;
            PromptsRemaining = promptsRemaining;
            RefillDate = refillDate;
        }

        public int PromptsAllocated { get; }

        public int PromptsRemaining { get; }

        public bool HasPromptsRemaining => PromptsRemaining > 0;

        public DateTimeOffset RefillDate { get; }
    }
}
