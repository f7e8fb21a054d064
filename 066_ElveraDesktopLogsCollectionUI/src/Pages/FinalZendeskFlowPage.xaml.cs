/*
 * Code-behind for the final page view; it only loads its XAML-defined content.
 */
using System.Windows.Controls;

namespace Elvera.Desktop.LogsCollection.UI.Pages
{
    public partial class FinalZendeskFlowPage : UserControl
    {
        public FinalZendeskFlowPage()
        {
            InitializeComponent();
        }
    }
}
