using System;
using System.Windows.Forms;
using Elvera.AddIn.Interfaces;
using Elvera.Logging;

namespace Elvera.AddIn.Connect
{
    /// <summary>
    /// The add-in's message boxes, as Windows message boxes; a warning with more to read or to copy
    /// shows the add-in's <see cref="MessageForm"/>, whose text can be copied.
    /// </summary>
    public class MessageBoxDialogService : IDialogService
    {
        private const string Title = "Elvera";
        private readonly ILoggerEx log;

        public MessageBoxDialogService(ILoggerEx log)
        {
            this.log = log;
        }

        public void ShowMessage(string message)
        {
            MessageBox.Show(message, Title, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        public void ShowError(string message)
        {
            log.Error("Error shown to the user: " + message);
            MessageBox.Show(message, Title, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        public void ShowWarning(string title, string message, Uri moreInfo = null, string messageToCopy = null)
        {
            if (moreInfo == null && messageToCopy == null)
            {
                MessageBox.Show(message, title, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // The form's read-only text box lets the user copy the details.
            var text = message
                       + (moreInfo != null ? Environment.NewLine + Environment.NewLine + moreInfo.AbsoluteUri : string.Empty)
                       + (messageToCopy != null ? Environment.NewLine + Environment.NewLine + messageToCopy : string.Empty);
            MessageForm.Show(System.Drawing.SystemIcons.Warning, title, text);
        }

        public void ShowException(Exception exception)
        {
            log.ErrorException("Exception shown to the user", exception);
            MessageBox.Show(exception.Message, Title, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }
}
