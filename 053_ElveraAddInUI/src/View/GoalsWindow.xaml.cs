using System.Windows;
using Elvera.AddIn.UI.ViewModel;

namespace Elvera.AddIn.UI.View
{
    /// <summary>
    /// The document's goals (audience, formality, domain): OK sets them through the goals view model.
    /// </summary>
    public partial class GoalsWindow : Window
    {
        public GoalsWindow()
        {
            InitializeComponent();
        }

        public void SetDataContext(GoalsViewModel viewModel)
        {
            DataContext = viewModel;
        }

        private void Close_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
