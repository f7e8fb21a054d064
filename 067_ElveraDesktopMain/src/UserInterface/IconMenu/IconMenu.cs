using System;
using System.Collections.Generic;
using Elvera.Desktop.Attachment.Focus;
using Elvera.Desktop.Main.Controllers;
using Elvera.Services.Auth.Data;
using Elvera.Utils;
using LanguageExt;
using NLog;
using Elvera.Common.Parallel.Tasks;

namespace Elvera.Desktop.Main.UserInterface.IconMenu
{
    /// <summary>
    /// The app's menu behind its notification-area icon, without the icon: the program shows these
    /// items. The account line signs in (or tells who is signed in), log capture is switched on and
    /// off, an issue is reported, the user signs out, the app quits.
    /// </summary>
    public sealed class IconMenu
    {
        private static readonly Logger _logger = LogManager.GetCurrentClassLogger();
        private readonly DesktopComposition _app;

        public IconMenu(DesktopComposition app, Action quit)
        {
            _app = app;
            Items = new[]
            {
                new IconMenuItem(AccountTitle, SignIn, isEnabled: () => IsAnonymous),
                new IconMenuItem(() => "Capture logs", ToggleLogCapture, () => _app.LogCaptureController.IsFileLoggingEnabled),
                new IconMenuItem(() => "Report an issue…", ReportIssue),
                new IconMenuItem(() => "Sign out", SignOut, isEnabled: () => !IsAnonymous),
                new IconMenuItem(() => "Quit Elvera", quit),
            };
        }

        public IReadOnlyList<IconMenuItem> Items { get; }

        private bool IsAnonymous => _app.AuthManager.AuthStatus != AuthStatus.Auth || _app.AuthManager.UserInfo.IsAnonymous;

        private string AccountTitle() =>
            IsAnonymous ? "Sign in…" : "Signed in as " + _app.AuthManager.UserInfo.Email;

        private void SignIn()
        {
            _app.AuthManager.LogInAsync(UiArea.OverlayState).DontAwait("sign in from the icon menu");
        }

        private void SignOut()
        {
            _app.AuthManager.AuthController.AuthSession.LogOutAsync(true, true).DontAwait("sign out from the icon menu");
        }

        private void ToggleLogCapture()
        {
            var enable = !_app.LogCaptureController.IsFileLoggingEnabled;
            _logger.Info("Log capture {0} from the icon menu", enable ? "on" : "off");
            _app.LogCaptureController.EnableFileLogging(enable, LogCaptureController.LogCaptureReason.UserTrigger);
        }

        private void ReportIssue()
        {
            _app.FeedbackController.ShowFeedback(Option<IElementInfo>.None, true);
        }
    }
}
