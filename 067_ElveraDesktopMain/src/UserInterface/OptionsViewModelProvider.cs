using Elvera.UI.Classic.Options;

namespace Elvera.Desktop.Main.UserInterface
{
    /// <summary>
    /// The one options menu the assistant's cards share.
    /// </summary>
    public sealed class OptionsViewModelProvider : IOptionsViewModelProvider
    {
        public OptionsViewModel OptionsViewModel { get; } = new OptionsViewModel();
    }
}
