/*
 * Chooses the pop-up window template by building a resource key from the FreemiumPopUpWindowType
 * item, and falls back to an unset template for null or other items.
 */
using Elvera.AddIn.Interfaces;
using System.Windows;
using System.Windows.Controls;

namespace Elvera.AddIn.UI.View.Sidebar
{
    public class FreemiumPopUpWindowTemplateSelector : DataTemplateSelector
    {
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            var element = container as FrameworkElement;
            if (Equals(element, DependencyProperty.UnsetValue) || 
                item == null || 
                item == DependencyProperty.UnsetValue || 
                !(item is FreemiumPopUpWindowType))

                return element?.FindResource("UnsetFreemiumTemplate") as DataTemplate;
          
            // String concatenation uses the enum's name, so Viewer maps to
            // "ViewerFreemiumTemplate"; a value without a matching resource makes FindResource
            // throw.
            return element?.FindResource(item + "FreemiumTemplate") as DataTemplate;
        }
    }
}
