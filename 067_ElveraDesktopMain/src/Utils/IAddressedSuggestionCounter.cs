namespace Elvera.Desktop.Main.Utils
{
    /// <summary>
    /// How many suggestions the user has acted on (accepted or dismissed) since the assistant
    /// opened.
    /// </summary>
    public interface IAddressedSuggestionCounter
    {
        int AddressedSuggestionsCount { get; }

        void Increment();

        void Reset();
    }
}
