using System.Windows;
using Elvera.UI.Common.Utils.Commands;

namespace Elvera.Desktop.Main.UserInterface.InlineCard
{
    /// <summary>
    /// A card window: where it stands on the screen and the card it shows.
    /// </summary>
    public class CardWindowViewModel : ViewModelBase
    {
        private Point _location;
        private object _cardContentViewModel;

        public Point Location
        {
            get => _location;
            set => SetProperty(ref _location, value);
        }

        public object CardContentViewModel
        {
            get => _cardContentViewModel;
            set => SetProperty(ref _cardContentViewModel, value);
        }
    }
}
