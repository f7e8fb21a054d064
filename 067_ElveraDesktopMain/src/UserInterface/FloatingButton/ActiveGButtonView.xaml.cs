using System.Windows.Controls;

namespace Elvera.Desktop.Main.UserInterface.FloatingButton
{
    /// <summary>
    /// The G button, the AI writing button and the choice to turn the assistant off, bound to an
    /// ActiveGButtonViewModel; the fluid window shows it at the attached field's corner.
    /// </summary>
    public partial class ActiveGButtonView : UserControl
    {
        public ActiveGButtonView()
        {
            InitializeComponent();
        }
    }
}
