using System.Windows;
using Elvera.AddIn.Interfaces;
using Elvera.AddIn.UI.Resources.Controls;

namespace Elvera.AddIn.UI.View.ViewsNew
{
    public partial class SupportWindowNew : AddInWindow
    {
        public SupportWindowNew(ISettingsViewModel vm)
        {
            InitializeComponent();
            this.DataContext = vm;
        }

        private void DisplaySettings_OnClick(object sender, RoutedEventArgs e)
        {
            if(DataContext is ISettingsViewModel vm)
            {
                vm.TrackingClient.TrackSupportWindowDisplaySettingsOpenButtonClicked();
            }
        }
    }
}
