/*
 * Keeps a count of applied suggestions, raised by one or reset to zero, and reports that same
 * number as the addressed count.
 */
namespace Elvera.Desktop.Main.Utils
{
    interface IAppliedSuggestionCounter
    {
        int AppliedSuggestionsCount { get; }
        void Increment();
        void Reset();
    }

    class AppliedSuggestionCounter : IAppliedSuggestionCounter, IAddressedSuggestionCounter
    {
        public int AppliedSuggestionsCount { get; private set; } = 0;

        /// <summary>
        /// Explicit, so it is reachable only through that interface; it mirrors the applied count.
        /// </summary>
        int IAddressedSuggestionCounter.AddressedSuggestionsCount => AppliedSuggestionsCount;
        public void Increment()
        {
            AppliedSuggestionsCount++;
        }

        public void Reset()
        {
            AppliedSuggestionsCount = 0;
        }
    }
}
