using System.Windows;
using Elvera.AddIn.Interfaces;

namespace Elvera.AddIn.UI.View
{
    /// <summary>
    /// The tour of the add-in's checks, one page a step: the tour view model scrolls the pages
    /// (Previous, Next) in the window's scroll viewer.
    /// </summary>
    public partial class ElveraTourWindow : Window
    {
        public ElveraTourWindow(IElveraTourViewModel viewModel)
        {
            InitializeComponent();
            DataContext = viewModel;
            viewModel.SelectedIndex = 0;
            viewModel.InitScrollViewer(TourScrollViewer);
        }

        private void Close_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
