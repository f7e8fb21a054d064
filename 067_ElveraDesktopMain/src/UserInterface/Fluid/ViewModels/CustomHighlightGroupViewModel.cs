using Elvera.Domain.TextChecking.Editor;

namespace Elvera.Desktop.Main.UserInterface.Fluid.ViewModels
{
    /// <summary>
    /// A box over text that is no alert: a sideline, a touch typist range.
    /// </summary>
    public class CustomHighlightGroupViewModel : HighlightGroupBaseViewModel
    {
        public CustomHighlightGroupViewModel(RangeSource source)
        {
            Source = source;
        }

        public RangeSource Source { get; }
    }
}
