/*
 * The two kinds of toast notification: success and warning.
 */
using System.Collections.Concurrent;

namespace Elvera.Desktop.LogsCollection.UI.Services
{
    public enum NotificationType
    {
        Success,
        Warning
    }
}
