/*
 * Toast view model carrying a message and its NotificationType. Executing CloseCommand only calls
 * the callback given at construction, which decides how the toast goes away.
 */
using System;
using System.Windows.Input;
using Elvera.Desktop.LogsCollection.UI.Services;
using Elvera.UI.Common.Utils.Commands;

namespace Elvera.Desktop.LogsCollection.UI.ViewModels.Controls
{
    public class NotificationToastViewModel : INotificationOverlayViewModel
    {
        public NotificationToastViewModel(string message, NotificationType type, Action closeCallback)
        {
            Message = message;
            Type = type;
            CloseCommand = new ActionCommand(_ => closeCallback.Invoke());
        }

        public ICommand CloseCommand { get; }
        public string Message { get; }
        public NotificationType Type { get; }
    }
}
