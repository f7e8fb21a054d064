using System.Windows.Controls;

namespace Elvera.Desktop.LogsCollection.UI.Pages
{
    public partial class RecordingInProgressPage : UserControl
    {
        /// <summary>
        /// Shown through the window's DataTemplate, with RecordingInProgressPageViewModel as its DataContext.
        /// </summary>
        public RecordingInProgressPage()
        {
            InitializeComponent();
        }
    }
}
