using System;
using Elvera.Desktop.LogsCollection.UI.ViewModels;
using Elvera.Desktop.LogsCollection.UI.ViewModels.Controls;

namespace Elvera.Desktop.LogsCollection.UI.Services
{
    /// <summary>
    /// The toast the window shows over its page: one at a time, until its close button is used or
    /// another replaces it.
    /// </summary>
    public class NotificationService
    {
        public event EventHandler NotificationChanged;

        public INotificationOverlayViewModel Current { get; private set; }

        public void Show(string message, NotificationType type)
        {
            NotificationToastViewModel toast = null;
            toast = new NotificationToastViewModel(message, type, () => Hide(toast));
            Current = toast;
            NotificationChanged?.Invoke(this, EventArgs.Empty);
        }

        private void Hide(INotificationOverlayViewModel toast)
        {
            if (Current == toast)
            {
                Current = null;
                NotificationChanged?.Invoke(this, EventArgs.Empty);
            }
        }
    }
}
