/*
 * Window that binds the given settings view model as its data context and otherwise relies on its
 * XAML layout.
 */
using System.Windows;
using Elvera.AddIn.Interfaces;
using Elvera.AddIn.UI.Resources.Controls;

namespace Elvera.AddIn.UI.View.ViewsNew
{
    /// <summary>
    /// Interaction logic for AboutWindowNew.xaml
    /// </summary>
    public partial class AboutWindowNew : AddInWindow
    {
        public AboutWindowNew(ISettingsViewModel vm)
        {
            InitializeComponent();
            DataContext = vm;
        }
    }
}
