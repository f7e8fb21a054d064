/*
 * Abstracts creation of the WPF elements that host the native modals.
 */
using System.Windows;

namespace Elvera.UI.SDUI
{
    public interface ISDUINativeControlFactory
    {
        FrameworkElement GetNativeToneInsightsModalControl();
        FrameworkElement GetNativeLearnMoreModalControl();
    }
}
