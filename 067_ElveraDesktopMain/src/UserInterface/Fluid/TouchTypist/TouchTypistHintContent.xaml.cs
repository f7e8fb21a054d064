using System.Windows;

namespace Elvera.Desktop.Main.UserInterface.Fluid.TouchTypist
{
    /// <summary>
    /// The touch typist's hint in the fluid window: the loading dots, the number of fixes, or the
    /// check once applied. This plain hint has no quick settings button.
    /// </summary>
    public partial class TouchTypistHintContent : TouchTypistHintContentBase
    {
        public TouchTypistHintContent()
        {
            InitializeComponent();
        }

        public override void HandleMouseMove(Point pointToScreen)
        {
            IsMouseOverQuickSettingsButton = false;
        }
    }
}
