using Elvera.Domain.Models.Suggestions;

namespace Elvera.Desktop.Main.Controllers.OverlayMode
{
    /// <summary>
    /// Lets a card move the overlay to another mode.
    /// </summary>
    public interface IOverlayModeSwitcher
    {
        /// <summary>
        /// Opens the assistant on the alert.
        /// </summary>
        void OpenAssistant(RenderableAlert alert);
    }
}
