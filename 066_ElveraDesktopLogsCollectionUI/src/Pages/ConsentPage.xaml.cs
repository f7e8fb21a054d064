using System.Windows.Controls;

namespace Elvera.Desktop.LogsCollection.UI.Pages
{
    public partial class ConsentPage : UserControl
    {
        /// <summary>
        /// Shown through the window's DataTemplate, with ConsentPageViewModel as its DataContext.
        /// </summary>
        public ConsentPage()
        {
            InitializeComponent();
        }
    }
}
