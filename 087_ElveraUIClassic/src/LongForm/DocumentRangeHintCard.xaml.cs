/*
 * Code-behind for the DocumentRangeHintCard user control; its constructor only loads the XAML.
 */
using System.Windows.Controls;

namespace Elvera.UI.Classic.LongForm
{
    public partial class DocumentRangeHintCard : UserControl
    {
        public DocumentRangeHintCard()
        {
            InitializeComponent();
        }
    }
}
