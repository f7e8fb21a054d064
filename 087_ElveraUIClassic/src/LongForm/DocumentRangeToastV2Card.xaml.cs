/*
 * Code-behind that only loads the DocumentRangeToastV2Card XAML and adds no behavior.
 */
namespace Elvera.UI.Classic.LongForm
{
    public partial class DocumentRangeToastV2Card
    {
        public DocumentRangeToastV2Card()
        {
            InitializeComponent();
        }
    }
}
