/*
 * Code-behind for the active recording view. Its constructor only loads the XAML layout through
 * InitializeComponent.
 */
using System.Windows.Controls;

namespace Elvera.Voice.AVI.UI.ActiveRecording
{
    /// <summary>
    /// Interaction logic for ActiveRecordingScreen.xaml
    /// </summary>
    public partial class ActiveRecordingScreen : UserControl
    {
        public ActiveRecordingScreen()
        {
            InitializeComponent();
        }
    }
}
