using System.Windows;

namespace Elvera.UI.Classic.AccessibilityNotification
{
    /// <summary>
    /// Activates the dialog and gives it the keyboard focus.
    /// </summary>
    public class SimpleActivationStrategy : IDialogActivationStrategy
    {
        public void Activate(Window window)
        {
            window.Activate();
            window.Focus();
        }
    }
}
