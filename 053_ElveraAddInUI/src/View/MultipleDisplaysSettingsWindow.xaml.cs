using System.Windows;
using Elvera.AddIn.Interfaces.ViewModels;

namespace Elvera.AddIn.UI.View
{
    /// <summary>
    /// How the add-in's windows render across displays of different DPI: picking an option stores
    /// it in the host's settings (the view model's CurrentOption).
    /// </summary>
    public partial class MultipleDisplaysSettingsWindow : Window
    {
        public MultipleDisplaysSettingsWindow()
        {
            InitializeComponent();
        }

        public void SetViewModel(IMultipleDisplaysSettingsViewModel viewModel)
        {
            DataContext = viewModel;
        }

        private void Close_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
