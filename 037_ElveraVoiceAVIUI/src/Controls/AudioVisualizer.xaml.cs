using System.Windows.Controls;

namespace Elvera.Voice.AVI.UI.Controls
{
    /// <summary>
    /// Shows the levels of an AudioVisualizerViewModel, its DataContext.
    /// </summary>
    public partial class AudioVisualizer : UserControl
    {
        public AudioVisualizer()
        {
            InitializeComponent();
        }
    }
}
