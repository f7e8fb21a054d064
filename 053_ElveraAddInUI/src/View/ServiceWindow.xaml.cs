using System.Windows;
using Elvera.AddIn.Interfaces;

namespace Elvera.AddIn.UI.View
{
    /// <summary>
    /// The service (debug) window that the settings window opens on a typed key word: the stored
    /// user settings, one column each.
    /// </summary>
    public partial class ServiceWindow : Window
    {
        public ServiceWindow()
        {
            InitializeComponent();
        }

        public void SetUserSettings(IUserSettings userSettings)
        {
            SettingsGrid.ItemsSource = new[] { userSettings };
        }
    }
}
