using System.Windows.Input;
using Elvera.Desktop.LogsCollection.UI.Services;

namespace Elvera.Desktop.LogsCollection.UI.ViewModels
{
    /// <summary>
    /// A toast shown over the page, with its own close button.
    /// </summary>
    public interface INotificationOverlayViewModel
    {
        string Message { get; }

        NotificationType Type { get; }

        ICommand CloseCommand { get; }
    }
}
