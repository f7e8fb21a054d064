using System.Windows.Controls;

namespace Elvera.AddIn.UI.View.Controls
{
    /// <summary>
    /// The item container of an <see cref="ExtendedListView"/>.
    /// </summary>
    public class ExtendedListViewItem : ListBoxItem
    {
    }
}
