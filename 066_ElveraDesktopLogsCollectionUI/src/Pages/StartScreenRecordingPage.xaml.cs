using System.Windows.Controls;

namespace Elvera.Desktop.LogsCollection.UI.Pages
{
    public partial class StartScreenRecordingPage : UserControl
    {
        /// <summary>
        /// Shown through the window's DataTemplate, with StartScreenRecordingPageViewModel as its DataContext.
        /// </summary>
        public StartScreenRecordingPage()
        {
            InitializeComponent();
        }
    }
}
