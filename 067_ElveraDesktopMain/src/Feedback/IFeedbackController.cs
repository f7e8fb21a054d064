using Elvera.Desktop.Attachment.Focus;
using Elvera.UI.Classic.Feedback;
using LanguageExt;

namespace Elvera.Desktop.Main.Feedback
{
    /// <summary>
    /// Opens the issue reporter, with the focused application's details when there is one.
    /// </summary>
    public interface IFeedbackController
    {
        void ShowFeedback(Option<IElementInfo> elementInfo, UserFeedbackSource source, bool isSendLogsChecked = false,
            bool isFromSettings = false);

        void ShowFeedback(Option<IElementInfo> elementInfo, bool isSendLogsChecked);
    }
}
