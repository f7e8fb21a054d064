namespace Elvera.Desktop.BusinessMetric.Abstractions
{
    /// <summary>
    /// Business metrics of the desktop sign-in: token storage, OAuth2 fallbacks and forced log-outs.
    /// </summary>
    public interface IAuthMetricTracker
    {
        void StoreBramemexTokens(bool isAnonymous, bool hasUserName);

        void RemoveBramemexTokens();

        /// <summary>
        /// The OAuth2 tokens could not be refreshed, so the user was logged out of OAuth2.
        /// </summary>
        void OAuth2ForcedLogOut();

        /// <summary>
        /// A sign-in or refresh fell back to the auth service's own session; isAuthorized tells
        /// whether that session is signed in.
        /// </summary>
        void OAuth2BramemexFallback(bool isAuthorized);

        /// <summary>
        /// A sign-in result, with the user's type and how it was authorized.
        /// </summary>
        void Authorized(string authStatus, string userType, AuthorizationType authorizationType);

        /// <summary>
        /// A sign-in through the browser finished with the given status.
        /// </summary>
        void AuthorizationCompleted(string authIntent, string authStatus, bool upgradeAfterAuth);
    }
}
