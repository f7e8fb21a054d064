/*
 * Turns a message box request into an awaitable result. ShowAsync records a popup-shown metric and
 * raises MessageBoxRequested with a TaskCompletionSource. The subscriber shows the dialog and
 * completes that source. A continuation then records an Ok or Cancel click metric.
 */
using System;
using System.Threading.Tasks;
using Elvera.Desktop.LogsCollection.Services;

namespace Elvera.Desktop.LogsCollection.UI.Services
{
    /// <summary>
    /// Callers await ShowAsync, and the UI layer subscribes to the event.
    /// </summary>
    public interface IMessageBoxService
    {
        event EventHandler<MessageBoxRequestedEventArgs> MessageBoxRequested;
        Task<DialogResult> ShowAsync(string title, string message, string okButtonText, string cancelButtonText, IssueReporterPopupType metricPopupType);
    }

    public class MessageBoxService : IMessageBoxService
    {
        public event EventHandler<MessageBoxRequestedEventArgs> MessageBoxRequested;
        private readonly ILogsCollectionMetricService _metricService;
        public MessageBoxService(ILogsCollectionMetricService metricService)
        {
            _metricService = metricService;
        }

        public Task<DialogResult> ShowAsync(string title, string message, string okButtonText, string cancelButtonText, IssueReporterPopupType metricPopupType)
        {
            var result = new TaskCompletionSource<DialogResult>();
            var eventArgs = new MessageBoxRequestedEventArgs(title, message, okButtonText, cancelButtonText, result);
            // The continuation is attached before any outcome is set, so the immediate Cancel
            // result below is also reported as a click.
            result.Task.ContinueWith(x => _metricService.PopupClick(metricPopupType, x.Result == DialogResult.Ok ? IssueReporterPopupActionType.Ok : IssueReporterPopupActionType.Cancel));
            try
            {
                _metricService.PopupShow(metricPopupType);
                // If nothing subscribes, the show metric is still recorded and the task completes
                // at once as Cancel.
                if (MessageBoxRequested == null)
                {
                    result.TrySetResult(DialogResult.Cancel);
                    return result.Task;
                }

                MessageBoxRequested?.Invoke(this, eventArgs);
            }
            catch (OperationCanceledException)
            {
                // TrySet is used so that an outcome a handler already set before throwing is kept,
                // not replaced.
                result.TrySetCanceled();
            }
            catch (Exception exception)
            {
                result.TrySetException(exception);
            }

            return result.Task;
        }
    }

    public enum DialogResult
    {
        Ok,
        Cancel
    }
}
