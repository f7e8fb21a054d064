using Elvera.Desktop.Attachment.Focus;
using Elvera.Desktop.Main.UserInterface;
using Elvera.UI.Classic.Feedback;
using LanguageExt;
using NLog;

namespace Elvera.Desktop.Main.Feedback
{
    /// <summary>
    /// The issue reporter's window, which collects the logs and files the ticket.
    /// </summary>
    public sealed class FeedbackController : IFeedbackController
    {
        private static readonly Logger _logger = LogManager.GetCurrentClassLogger();
        private readonly IIssueReporter _issueReporterWindow;

        public FeedbackController(IIssueReporter issueReporterWindow)
        {
            _issueReporterWindow = issueReporterWindow;
        }

        public void ShowFeedback(Option<IElementInfo> elementInfo, UserFeedbackSource source, bool isSendLogsChecked = false,
            bool isFromSettings = false)
        {
            _logger.Info("Feedback from {0} in {1}", source, elementInfo.Map(info => info.ExecutableName).IfNone("the app"));
            _issueReporterWindow.Show();
        }

        public void ShowFeedback(Option<IElementInfo> elementInfo, bool isSendLogsChecked) =>
            ShowFeedback(elementInfo, default(UserFeedbackSource), isSendLogsChecked);
    }
}
