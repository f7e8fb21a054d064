/*
 * Support window bound to the settings view model, with a button handler that records a tracking
 * event and opens the multiple-displays settings window through the injected pop-up wrapper,
 * giving it the model's display-settings view model.
 */
using System.Windows;
using Elvera.AddIn.Interfaces;
using Elvera.AddIn.UI.Resources.Controls;
using Elvera.AddIn.UI.View.Helpers;

namespace Elvera.AddIn.UI.View.ViewsNew
{
    public partial class SupportWindowNew : AddInWindow
    {
        private readonly WindowPopUpWrapper<MultipleDisplaysSettingsWindow> multipleDisplaysSettingsWindow;

        public SupportWindowNew(ISettingsViewModel vm, WindowPopUpWrapper<MultipleDisplaysSettingsWindow> multipleDisplaysSettingsWindow)
        {
            InitializeComponent();
            this.DataContext = vm;
            this.multipleDisplaysSettingsWindow = multipleDisplaysSettingsWindow;
        }

        private void DisplaySettings_OnClick(object sender, RoutedEventArgs e)
        {
            // Reads the view model back from DataContext instead of keeping the constructor
            // argument, so the click does nothing if the context has been replaced with null or
            // another type.
            if(DataContext is ISettingsViewModel vm)
            {
                vm.TrackingClient.TrackSupportWindowDisplaySettingsOpenButtonClicked();
                multipleDisplaysSettingsWindow.ShowAndActivate(x => x.SetViewModel(vm.MultipleDisplaysSettingsViewModel), true);
            }
        }
    }
}
