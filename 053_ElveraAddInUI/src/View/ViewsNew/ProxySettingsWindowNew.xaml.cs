using Elvera.AddIn.Interfaces;
using Elvera.AddIn.UI.Resources.Controls;

namespace Elvera.AddIn.UI.View.ViewsNew
{
    public partial class ProxySettingsWindowNew : AddInWindow
    {
        public ProxySettingsWindowNew(ISettingsViewModel vm)
        {
            InitializeComponent();
            DataContext = vm;
        }
    }
}
