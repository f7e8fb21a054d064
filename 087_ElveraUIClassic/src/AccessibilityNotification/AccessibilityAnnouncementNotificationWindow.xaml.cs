using System;
using System.Windows;

namespace Elvera.UI.Classic.AccessibilityNotification
{
    /// <summary>
    /// A small dialog that a screen reader announces, with hotkeys to replay its sound and to close
    /// it; it closes when it loses the focus.
    /// </summary>
    public partial class AccessibilityAnnouncementNotificationWindow
    {
        private readonly IDialogActivationStrategy _dialogActivationStrategy;

        public AccessibilityAnnouncementNotificationWindow(IDialogActivationStrategy dialogActivationStrategy)
        {
            InitializeComponent();
            _dialogActivationStrategy = dialogActivationStrategy;
            ContentRendered += (_, _) => _dialogActivationStrategy.Activate(this);
        }

        private void OnDeactivated(object sender, EventArgs e)
        {
            // Queued, so the window is not closed while WPF is still deactivating it.
            Dispatcher.BeginInvoke(new Action(() =>
            {
                if (IsLoaded)
                {
                    Close();
                }
            }));
        }
    }
}
