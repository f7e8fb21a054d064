/*
 * Picks a WPF style for each drop-down menu item by its view-model type, found as a named resource
 * through the item's container; other items get the base selector's result.
 */
using System.Windows;
using System.Windows.Controls;
using Elvera.UI.SDUI.ViewModels;

namespace Elvera.UI.SDUI.Controls
{
    public class ContentDropDownMenuStyleSelector : StyleSelector
    {
        public override Style SelectStyle(object item, DependencyObject container)
        {
            // FindResource searches up from the container and throws if the key is missing.
            if(item is SeparatorMenuItemViewModel)
                return ((FrameworkElement)container).FindResource("SeparatorStyle") as Style;

            if(item is TitleMenuItemViewModel)
                return ((FrameworkElement)container).FindResource("TitleStyle") as Style;

            if(item is ActionMenuItemViewModel)
                return ((FrameworkElement)container).FindResource("ActionStyle") as Style;

            return base.SelectStyle(item, container);
        }
    }
}
