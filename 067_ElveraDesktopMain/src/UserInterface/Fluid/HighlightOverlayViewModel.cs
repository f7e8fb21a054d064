using System.Collections.ObjectModel;
using Elvera.Desktop.Main.UserInterface.Fluid.ViewModels;
using Elvera.UI.Common.Utils.Commands;

namespace Elvera.Desktop.Main.UserInterface.Fluid
{
    /// <summary>
    /// The groups drawn over the field's text, and the one the pointer is over.
    /// </summary>
    public class HighlightOverlayViewModel : ViewModelBase
    {
        private HighlightGroupBaseViewModel _highlightedGroup;

        public ObservableCollection<HighlightGroupBaseViewModel> Groups { get; } = new ObservableCollection<HighlightGroupBaseViewModel>();

        public HighlightGroupBaseViewModel HighlightedGroup
        {
            get => _highlightedGroup;
            set
            {
                if (_highlightedGroup != null)
                {
                    _highlightedGroup.IsHighlighted = false;
                }

                if (SetProperty(ref _highlightedGroup, value) && value != null)
                {
                    value.IsHighlighted = true;
                }
            }
        }
    }
}
