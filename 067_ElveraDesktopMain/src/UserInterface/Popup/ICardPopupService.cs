using System.Windows;
using Elvera.Desktop.Main.UserInterface.InlineCard;

namespace Elvera.Desktop.Main.UserInterface.Popup
{
    /// <summary>
    /// Shows one card as a popup at a place on the screen.
    /// </summary>
    public interface ICardPopupService
    {
        void ShowPopup(CardWindowViewModel viewModel, Rect placement);

        void HidePopup();

        /// <summary>
        /// Makes the popup the active window, so its card takes the keyboard.
        /// </summary>
        void MakeActive();
    }
}
