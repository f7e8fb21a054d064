/*
 * Picks the button template for a freemium pop-up from its FreemiumPopUpWindowType value by
 * looking up resource keys from the container element. Values not listed, and items that are not
 * this enum, fall back to the general template.
 */
using Elvera.AddIn.Interfaces;
using System.Windows;
using System.Windows.Controls;

namespace Elvera.AddIn.UI.View.Sidebar
{
    public class FreemiumPopUpWindowButtonTemplateSelector : DataTemplateSelector
    {
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            var element = container as FrameworkElement;
            if (!Equals(element, DependencyProperty.UnsetValue) && 
                item is FreemiumPopUpWindowType freemiumPopUp)
            {

                switch (freemiumPopUp)
                {
                    case FreemiumPopUpWindowType.Viewer:
                    case FreemiumPopUpWindowType.AYR:
                    case FreemiumPopUpWindowType.TAD:
                    case FreemiumPopUpWindowType.Review:
                    case FreemiumPopUpWindowType.EmailContextModal:
                    case FreemiumPopUpWindowType.AYRReachedMaxRewrites:
                        // The key is the enum name plus a suffix, so Viewer gives
                        // "ViewerFreemiumButtonTemplate"; FindResource throws if no such resource
                        // is in scope.
                        return element?.FindResource(freemiumPopUp.ToString("g") + "FreemiumButtonTemplate") as DataTemplate;
                    case FreemiumPopUpWindowType.CQ:
                    case FreemiumPopUpWindowType.TP:
                        // CQ and TP share one template rather than having a key for each value.
                        return element?.FindResource("AdvancedIssuesFreemiumButtonTemplate") as DataTemplate;
                    default:
                        return element?.FindResource("GeneralFreemiumButtonTemplate") as DataTemplate;
                }
            }

            // When the container is not a FrameworkElement, element is null and the result is
            // null.
            return element?.FindResource("GeneralFreemiumButtonTemplate") as DataTemplate;
        }
    }
}
