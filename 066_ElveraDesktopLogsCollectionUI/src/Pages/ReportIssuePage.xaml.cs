using System.Windows.Controls;

namespace Elvera.Desktop.LogsCollection.UI.Pages
{
    public partial class ReportIssuePage : UserControl
    {
        /// <summary>
        /// Shown through the window's DataTemplate, with ReportIssuePageViewModel as its DataContext.
        /// </summary>
        public ReportIssuePage()
        {
            InitializeComponent();
        }
    }
}
