using System.Windows;
using System.Windows.Controls;

namespace Elvera.UI.SDUI
{
    public class EmptySDUINativeControlFactory : ISDUINativeControlFactory
    {
        public FrameworkElement GetNativeToneInsightsModalControl()
        {
            // A new element is built on every call because a WPF element can have only one parent.
            return new TextBlock
            {
                Text = "Unknown component: NativeToneInsightsModal",
                Margin = new Thickness(5)
            };
        }

        public FrameworkElement GetNativeLearnMoreModalControl()
        {
            return new TextBlock
            {
                Text = "Unknown component: NativeLearnMoreModal",
                Margin = new Thickness(5)
            };
        }
    }
}
