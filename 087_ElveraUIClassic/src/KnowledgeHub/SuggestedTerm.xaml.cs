/*
 * Code-behind for the suggested-term control, which only loads its XAML-defined layout.
 */
using System.Windows.Controls;

namespace Elvera.UI.Classic.KnowledgeHub
{
    public partial class SuggestedTerm : UserControl
    {
        public SuggestedTerm()
        {
            InitializeComponent();
        }
    }
}
