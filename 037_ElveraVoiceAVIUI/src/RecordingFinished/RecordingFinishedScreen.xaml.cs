/*
 * Code-behind for the recording-finished view. Its constructor only loads the XAML-defined layout
 * through InitializeComponent.
 */
using System.Windows.Controls;

namespace Elvera.Voice.AVI.UI.RecordingFinished
{
    /// <summary>
    /// Interaction logic for RecordingFinishedScreen.xaml
    /// </summary>
    public partial class RecordingFinishedScreen : UserControl
    {
        public RecordingFinishedScreen()
        {
            InitializeComponent();
        }
    }
}
