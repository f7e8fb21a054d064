using System.Windows;
using Elvera.Desktop.LogsCollection.UI.ViewModels;

namespace Elvera.Desktop.LogsCollection.UI
{
    /// <summary>
    /// The issue reporter's window; its pages come from the view model's current page.
    /// </summary>
    public partial class LogsCollectionWindow : Window
    {
        public LogsCollectionWindow(LogsCollectionWindowViewModel viewModel)
        {
            InitializeComponent();
            DataContext = viewModel;
        }
    }
}
