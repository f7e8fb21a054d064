using System.Windows.Controls;

namespace Elvera.Desktop.Main.UserInterface.Snippets
{
    /// <summary>
    /// The snippets that match the search, bound to a SnippetsViewModel; the assistant's window
    /// shows it.
    /// </summary>
    public partial class SnippetsView : UserControl
    {
        public SnippetsView()
        {
            InitializeComponent();
        }
    }
}
