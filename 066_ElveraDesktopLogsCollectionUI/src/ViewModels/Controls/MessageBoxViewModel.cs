/*
 * View model for an overlay message box. It holds the title and message and turns the button texts
 * into named commands. Both commands pass their DialogResult to the callback given at
 * construction. The view model keeps no closed state, so every command execution calls the
 * callback again.
 */
using System;
using Elvera.Desktop.LogsCollection.UI.Services;
using Elvera.UI.Common.Utils.Commands;

namespace Elvera.Desktop.LogsCollection.UI.ViewModels.Controls
{
    public class MessageBoxViewModel : ViewModelBase, IOverlayContentViewModel
    {
        private readonly Action<DialogResult> _resultCallback;

        public MessageBoxViewModel(
            string title,
            string message,
            string okButtonText,
            string cancelButtonText,
            Action<DialogResult> resultCallback)
        {
            Title = title;
            Message = message;
            _resultCallback = resultCallback;

            OkCommand = new NamedActionCommand(okButtonText, _ => Close(DialogResult.Ok));
            CancelCommand = new NamedActionCommand(cancelButtonText, _ => Close(DialogResult.Cancel));
        }

        public string Title { get; }
        public string Message { get; }
        public INamedCommand OkCommand { get; }
        public INamedCommand CancelCommand { get; }
        /// <summary>
        /// For example, title "Error" and message "Failed" give "Error. Failed".
        /// </summary>
        public string AccessibleDescription => Title + ". " + Message;

        private void Close(DialogResult result)
        {
            _resultCallback.Invoke(result);
        }
    }
}
