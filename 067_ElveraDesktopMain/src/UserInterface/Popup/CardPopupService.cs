using System.Windows;
using Elvera.Desktop.Main.UserInterface.Fluid;
using Elvera.Desktop.Main.UserInterface.InlineCard;

namespace Elvera.Desktop.Main.UserInterface.Popup
{
    /// <summary>
    /// Shows the card in a card window of its own, its top left at the bottom left of the place.
    /// </summary>
    public sealed class CardPopupService : ICardPopupService
    {
        private readonly IWindowFactory _windowFactory;
        private ICardWindow _window;

        public CardPopupService(IWindowFactory windowFactory)
        {
            _windowFactory = windowFactory;
        }

        public void ShowPopup(CardWindowViewModel viewModel, Rect placement)
        {
            HidePopup();
            viewModel.Location = placement.BottomLeft;
            _window = _windowFactory.CreateCardWindow();
            _window.DataContext = viewModel;
            _window.ShowAnimated();
        }

        public void HidePopup()
        {
            _window?.CloseAnimated();
            _window = null;
        }

        public void MakeActive() => _window?.Activate();
    }
}
