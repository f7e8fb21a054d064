using System.Windows;

namespace Elvera.Desktop.Main.UserInterface.Fluid.ViewModels
{
    /// <summary>
    /// The touch typist's hint under the paragraph it would rewrite: the loading dots while it
    /// thinks, the hint with the number of fixes, the check once applied.
    /// </summary>
    public class TouchTypistHintViewModel : HighlightGroupBaseViewModel
    {
        private bool _isVisible;
        private bool _isHintVisible;
        private bool _isCheckVisible;
        private bool _isLoadingAnimationVisible;
        private bool _isExtendedHint;
        private uint _numberOfFixes;
        private Point _location;

        public TouchTypistHintViewModel(bool isTouchTypistProminentRedEnabledPeek = false)
        {
            IsTouchTypistProminentRedEnabledPeek = isTouchTypistProminentRedEnabledPeek;
        }

        public bool IsTouchTypistProminentRedEnabledPeek { get; }

        public bool IsVisible
        {
            get => _isVisible;
            set => SetProperty(ref _isVisible, value);
        }

        public bool IsHintVisible
        {
            get => _isHintVisible;
            set => SetProperty(ref _isHintVisible, value);
        }

        public bool IsCheckVisible
        {
            get => _isCheckVisible;
            set => SetProperty(ref _isCheckVisible, value);
        }

        public bool IsLoadingAnimationVisible
        {
            get => _isLoadingAnimationVisible;
            set => SetProperty(ref _isLoadingAnimationVisible, value);
        }

        public bool IsExtendedHint
        {
            get => _isExtendedHint;
            set => SetProperty(ref _isExtendedHint, value);
        }

        /// <summary>
        /// Set once the user moved over the hint or it grew by itself, so it is not grown again.
        /// </summary>
        public bool UserEngaged { get; set; }

        public uint NumberOfFixes
        {
            get => _numberOfFixes;
            set => SetProperty(ref _numberOfFixes, value);
        }

        public Point Location
        {
            get => _location;
            set => SetProperty(ref _location, value);
        }
    }
}
