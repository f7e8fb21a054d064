/*
 * Proxy settings window bound to the settings view model. One button asks the platform service to
 * open the system internet options, and another closes the window.
 */
using System.Windows;
using Elvera.AddIn.Interfaces;
using Elvera.AddIn.UI.Resources.Controls;

namespace Elvera.AddIn.UI.View.ViewsNew
{
    public partial class ProxySettingsWindowNew : AddInWindow
    {
        private readonly IPlatformService platformService;

        public ProxySettingsWindowNew(ISettingsViewModel vm, IPlatformService platformService)
        {
            InitializeComponent();
            DataContext = vm;
            this.platformService = platformService;
        }

        /// <summary>
        /// Delegates to the platform service instead of opening the options itself.
        /// </summary>
        private void SystemProxySettings_Click(object sender, RoutedEventArgs e)
        {
            platformService.OpenInternetOptions();
        }

        private void Close_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
