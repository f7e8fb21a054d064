using System.Windows;

namespace Elvera.AddIn.UI.View
{
    /// <summary>
    /// Shown instead of the muted suggestions when none is muted: it tells how muting works.
    /// </summary>
    public partial class MutedAlertsZeroStateWindow : Window
    {
        public MutedAlertsZeroStateWindow()
        {
            InitializeComponent();
        }

        private void Done_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
