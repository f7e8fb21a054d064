using Elvera.Domain.Models.Suggestions;

namespace Elvera.Desktop.Main.UserInterface.Fluid.ViewModels
{
    /// <summary>
    /// The underline of one alert.
    /// </summary>
    public class HighlightGroupAlertViewModel : HighlightGroupBaseViewModel
    {
        public HighlightGroupAlertViewModel(RenderableAlert alert, bool isSelected, bool isMuted, bool isHiddenAlert,
            bool isUnderlineHidden, bool isVertical)
        {
            Alert = alert;
            IsSelected = isSelected;
            IsMuted = isMuted;
            IsHiddenAlert = isHiddenAlert;
            IsUnderlineHidden = isUnderlineHidden;
            IsVertical = isVertical;
        }

        public RenderableAlert Alert { get; }

        public bool IsSelected { get; set; }

        public bool IsMuted { get; }

        public bool IsHiddenAlert { get; }

        public bool IsUnderlineHidden { get; }

        /// <summary>
        /// Drawn as a bar beside the text rather than under it.
        /// </summary>
        public bool IsVertical { get; }
    }
}
