/*
 * Bindable toggle-button model: a fixed label plus an icon and a checked state that raise change
 * notifications. The voice card keys tones by Label and sets Icon only once the image loads, so
 * Icon can be null for a while.
 */
using System.Windows.Media;
using Elvera.UI.Common.Utils.Commands;

namespace Elvera.UI.Classic.Cheetah
{
    public class CheetahIconButtonViewModel : ViewModelBase
    {
        private ImageSource _icon;
        private bool _isChecked;

        public CheetahIconButtonViewModel(string label)
        {
            Label = label;
        }

        public bool IsChecked
        {
            get => _isChecked;
            set => SetProperty(ref _isChecked, value);
        }

        public string Label { get; }

        public ImageSource Icon
        {
            get => _icon;
            set => SetProperty(ref _icon, value);
        }
    }
}
