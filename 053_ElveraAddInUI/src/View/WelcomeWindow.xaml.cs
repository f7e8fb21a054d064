using System.Windows;
using Elvera.AddIn.Interfaces;

namespace Elvera.AddIn.UI.View
{
    /// <summary>
    /// The welcome after installation, for Word or Outlook: it offers the tour (OpenTourUI).
    /// </summary>
    public partial class WelcomeWindow : Window
    {
        public WelcomeWindow(IElveraTourViewModel viewModel)
        {
            InitializeComponent();
            DataContext = viewModel;
        }

        private void Close_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
