/*
 * Code-behind for the transcripts preview control; its constructor only loads the control's
 * XAML-defined content.
 */
using System.Windows.Controls;

namespace Elvera.Voice.AVI.UI.MainWindow.ActiveRecording.Transcriptions
{
    /// <summary>
    ///     Interaction logic for TranscriptsPreview.xaml.
    /// </summary>
    public partial class TranscriptsPreview : UserControl
    {
        public TranscriptsPreview()
        {
            this.InitializeComponent();
        }
    }
}
