using System;
using System.Threading.Tasks;

namespace Elvera.Desktop.LogsCollection.UI.Services
{
    /// <summary>
    /// A message box to show; whoever shows it sets Result when a button is clicked.
    /// </summary>
    public class MessageBoxRequestedEventArgs : EventArgs
    {
        public MessageBoxRequestedEventArgs(string title, string message, string okButtonText, string cancelButtonText, TaskCompletionSource<DialogResult> result)
        {
            Title = title;
            Message = message;
            OkButtonText = okButtonText;
            CancelButtonText = cancelButtonText;
            Result = result;
        }

        public string Title { get; }

        public string Message { get; }

        public string OkButtonText { get; }

        public string CancelButtonText { get; }

        public TaskCompletionSource<DialogResult> Result { get; }
    }
}
