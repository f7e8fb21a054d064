/*
 * Lets a caller report that the long-document notification was dismissed.
 */
namespace Elvera.Desktop.WebView.GosHandlers
{
    public interface ILongDocumentNotificationTracker
    {
        void LongDocumentNotificationDismissed();
    }
}
