/*
 * Records the outcome of a navigation check: whether it may proceed, the requested and trusted
 * URIs, whether the domain was third party, and an error info built from the three trailing
 * parameters.
 */
namespace Elvera.Gos.Sdk
{
    public class GOSWebViewNavigationAttempt
    {
        public GOSWebViewNavigationAttempt(bool canNavigate,
            string requestedLeftPart, 
            string requestedNavigationUri,
            string trustedNavigationUri, 
            bool wasThirdPartyDomain,
            GOSWebViewErrorReason errorReason = GOSWebViewErrorReason.None,
            string userVisibleDetails = "", 
            string debugDetails = "")
        {
            CanNavigate = canNavigate;
            RequestedLeftPart = requestedLeftPart;
            RequestedNavigationUri = requestedNavigationUri;
            TrustedNavigationUri = trustedNavigationUri;
            WasThirdPartyDomain = wasThirdPartyDomain;
            // An allowed navigation can leave out the trailing arguments, which leaves the error
            // reason at None.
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
