/*
 * Chooses a WPF data template for an OperationMode value by looking up a resource keyed "OpMode"
 * plus the value's name.
 */
namespace Elvera.AddIn.UI.ViewModel
{
    using System.Windows;
    using System.Windows.Controls;

    using Elvera.AddIn.Interfaces;

    public class OperationModeTemplateSelector : DataTemplateSelector
    {
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // If container is not a FrameworkElement, elem is null and the lookups below throw.
            FrameworkElement elem = container as FrameworkElement;

            if ((OperationMode)item == OperationMode.PaidUser)
            {
                return elem.FindResource("OpModePaidUser") as DataTemplate;
            }

            // FindResource throws when no resource has the built key.
            return elem.FindResource("OpMode" + ((OperationMode)item).ToString()) as DataTemplate;
        }
   }
}
