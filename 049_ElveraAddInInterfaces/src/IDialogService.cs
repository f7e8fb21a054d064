using System;

namespace Elvera.AddIn.Interfaces {
    /// <summary>
    /// Shows the add-in's message boxes: a plain message, an error, a warning with an optional link
    /// to read more and an optional text the user can copy, and an unexpected exception.
    /// </summary>
    public interface IDialogService {
        void ShowMessage(string message);

        void ShowError(string message);

        void ShowWarning(string title, string message, Uri moreInfo = null, string messageToCopy = null);

        void ShowException(Exception exception);
    }
}
