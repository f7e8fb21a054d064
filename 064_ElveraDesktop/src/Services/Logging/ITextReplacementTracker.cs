using Elvera.Utils;

namespace Elvera.Desktop.Services.Logging
{
    /// <summary>
    /// Hears each text replacement made in a text field and its result.
    /// </summary>
    public interface ITextReplacementTracker
    {
        void OnTextReplaced(TextReplacedEventArgs args);
    }
}
