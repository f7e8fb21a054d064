using System.Windows;

namespace Elvera.UI.Classic.AccessibilityNotification
{
    /// <summary>
    /// How an accessibility dialog takes the focus once it is shown, so a screen reader reads it.
    /// </summary>
    public interface IDialogActivationStrategy
    {
        void Activate(Window window);
    }
}
