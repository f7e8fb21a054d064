using Elvera.Desktop.BusinessMetric.Abstractions;

namespace Elvera.Desktop.Gnar
{
    /// <summary>
    /// The sign-in's metrics, as Gnar events.
    /// </summary>
    public class AuthMetricTracker : IAuthMetricTracker, ICommonIdentityMetricTracker
    {
        private readonly WinExtensionGnarClient _gnarClient;

        public AuthMetricTracker(WinExtensionGnarClient gnarClient)
        {
            _gnarClient = gnarClient;
        }

        public void StoreBramemexTokens(bool isAnonymous, bool hasUserName) =>
            _gnarClient.Send("storeBramemexTokens", ("isAnonymous", isAnonymous.ToString()), ("hasUserName", hasUserName.ToString()));

        public void RemoveBramemexTokens() => _gnarClient.Send("removeBramemexTokens");

        public void OAuth2ForcedLogOut() => _gnarClient.Send("oAuth2ForcedLogOut");

        public void OAuth2BramemexFallback(bool isAuthorized) =>
            _gnarClient.Send("oAuth2BramemexFallback", ("isAuthorized", isAuthorized.ToString()));

        public void Authorized(string authStatus, string userType, AuthorizationType authorizationType) =>
            _gnarClient.Send("authorized", ("authStatus", authStatus), ("userType", userType),
                ("authorizationType", authorizationType.ToString()));

        public void AuthorizationCompleted(string authIntent, string authStatus, bool upgradeAfterAuth) =>
            _gnarClient.Send("authorizationCompleted", ("authIntent", authIntent), ("authStatus", authStatus),
                ("upgradeAfterAuth", upgradeAfterAuth.ToString()));

        public void CodeExchange(bool isSuccessful, int lastHttpStatus, string reason, string endpointVersion) =>
            _gnarClient.Send("codeExchange", ("isSuccessful", isSuccessful.ToString()), ("lastHttpStatus", lastHttpStatus.ToString()),
                ("reason", reason), ("endpointVersion", endpointVersion));

        public void BramemexRenewal(int httpStatus) => _gnarClient.Send("bramemexRenewal", ("httpStatus", httpStatus.ToString()));
    }
}
