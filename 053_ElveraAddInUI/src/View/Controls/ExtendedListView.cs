using System.Windows;
using System.Windows.Controls;

namespace Elvera.AddIn.UI.View.Controls
{
    /// <summary>
    /// A list box whose items are <see cref="ExtendedListViewItem"/>s, so that a click on a selected
    /// item can find its container and collapse it.
    /// </summary>
    public class ExtendedListView : ListBox
    {
        protected override DependencyObject GetContainerForItemOverride() => new ExtendedListViewItem();

        protected override bool IsItemItsOwnContainerOverride(object item) => item is ExtendedListViewItem;
    }
}
