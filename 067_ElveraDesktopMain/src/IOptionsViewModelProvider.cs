using Elvera.UI.Classic.Options;

namespace Elvera.Desktop.Main
{
    /// <summary>
    /// The options menu of the assistant's header, shared by its cards.
    /// </summary>
    public interface IOptionsViewModelProvider
    {
        OptionsViewModel OptionsViewModel { get; }
    }
}
