/*
 * Immutable error description for web-view failures, with a helper that merges a new debug message
 * into an earlier error while keeping that error's reason and user-visible text.
 */
using System;
using LanguageExt;
using LanguageExt.Pipes;

namespace Elvera.Gos.Sdk
{
    public class GOSWebViewErrorInfo
    {
        public GOSWebViewErrorInfo(
            GOSWebViewErrorReason errorReason,
            string userVisibleDetails, 
            string debugMessage)
        {
            ErrorReason = errorReason;
            UserVisibleDetails = userVisibleDetails;
            DebugMessage = debugMessage;
        }
        
        public GOSWebViewErrorReason ErrorReason { get; }
        public string UserVisibleDetails { get; }
        public string DebugMessage { get; }

        public static GOSWebViewErrorInfo AttachOrCreateWebViewErrorInfo(
            Option<GOSWebViewErrorInfo> earlierErrorInfo, 
            string newDebugMessage)
        {
            var errorReason = GOSWebViewErrorReason.Unknown;
            var userVisibleDetails = String.Empty;
            var debugMessage = newDebugMessage;
            
            // With no earlier info the result has reason Unknown, empty user details and the new
            // message. Example: earlier Timeout and new timeout match when case is ignored, so
            // Timeout is kept; earlier A and new B give B; earlier debugMessage: A.
            earlierErrorInfo.Iter(info =>
            {
                errorReason = info.ErrorReason;
                userVisibleDetails = info.UserVisibleDetails;
                debugMessage = String.Equals(info.DebugMessage, newDebugMessage,
                    StringComparison.InvariantCultureIgnoreCase)
                    ? info.DebugMessage
                    : newDebugMessage + "; earlier debugMessage: " + info.DebugMessage;
            });
            
            return new GOSWebViewErrorInfo(errorReason, userVisibleDetails, debugMessage);
        }
    }
}
