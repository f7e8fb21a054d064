using System.Windows.Controls;

namespace Elvera.Desktop.LogsCollection.UI.Pages
{
    public partial class LandingPage : UserControl
    {
        /// <summary>
        /// Shown through the window's DataTemplate, with LandingPageViewModel as its DataContext.
        /// </summary>
        public LandingPage()
        {
            InitializeComponent();
        }
    }
}
