/*
 * Describes why a WebView navigation or load was refused, using a reason, text for the user and a
 * debug message. AttachOrCreateWebViewErrorInfo folds a new debug message into earlier error info.
 * A navigation attempt bundles the security decision with such an error record.
 */
using System;
using LanguageExt;
using static LanguageExt.Prelude;

namespace Elvera.Desktop.WebView.Move.Container.Webview
{
    public class GOSWebViewErrorInfo
    {
        public GOSWebViewErrorInfo(GOSWebViewErrorReason errorReason, string userVisibleDetails, string debugMessage)
        {
            ErrorReason = errorReason;
            UserVisibleDetails = userVisibleDetails;
            DebugMessage = debugMessage;
        }

        public GOSWebViewErrorReason ErrorReason { get; }
        public string UserVisibleDetails { get; }
        public string DebugMessage { get; }

        /// <summary>
        /// Without earlier info, the result has reason Unknown, empty user text and only the new
        /// message. With earlier info, its reason and user text are kept. A debug message that
        /// matches the earlier one, ignoring case, stays as it is; otherwise the two are chained,
        /// so "B" after "A" gives "B; earlier debugMessage: A".
        /// </summary>
        public static GOSWebViewErrorInfo AttachOrCreateWebViewErrorInfo(Option<GOSWebViewErrorInfo> earlierErrorInfo, string newDebugMessage)
        {
            var errorReason = GOSWebViewErrorReason.Unknown;
            var userVisibleDetails = string.Empty;
            var debugMessage = newDebugMessage;

            earlierErrorInfo.Iter(info =>
            {
                errorReason = info.ErrorReason;
                userVisibleDetails = info.UserVisibleDetails;
                debugMessage = string.Equals(info.DebugMessage, newDebugMessage, StringComparison.InvariantCultureIgnoreCase)
                    ? info.DebugMessage
                    : $"{newDebugMessage}; earlier debugMessage: {info.DebugMessage}";
            });

            return new GOSWebViewErrorInfo(errorReason, userVisibleDetails, debugMessage);
        }
    }

    public class GOSWebViewNavigationAttempt
    {
        public GOSWebViewNavigationAttempt(bool canNavigate, string requestedLeftPart, string requestedNavigationUri, string trustedNavigationUri,
            bool wasThirdPartyDomain, GOSWebViewErrorReason errorReason = GOSWebViewErrorReason.None, string userVisibleDetails = "", string debugDetails = "")
        {
            CanNavigate = canNavigate;
            RequestedLeftPart = requestedLeftPart;
            RequestedNavigationUri = requestedNavigationUri;
            TrustedNavigationUri = trustedNavigationUri;
            WasThirdPartyDomain = wasThirdPartyDomain;
            // Error info is created even when navigation is allowed; in that case its reason
            // defaults to None.
            ErrorInfo = new GOSWebViewErrorInfo(errorReason, userVisibleDetails, debugDetails);
        }

        public bool CanNavigate { get; }
        public GOSWebViewErrorInfo ErrorInfo { get; }
        public string RequestedLeftPart { get; }
        public string RequestedNavigationUri { get; }
        public string TrustedNavigationUri { get; }
        public bool WasThirdPartyDomain { get; }
    }
}
