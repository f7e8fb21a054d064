using System;
using System.Threading.Tasks;
using AlertJson;
using Elvera.Api.Data;
using Elvera.Api.DoxApi;
using Elvera.Api.Interfaces;
using Elvera.Auth.Data;
using Elvera.Auth.Interfaces;
using Elvera.Batteries;
using Elvera.Logging;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;

namespace Elvera.Api.SessionManagement
{
    /// <summary>
    /// The user's session with the auth service: signed in once (from the credentials, then from the saved
    /// token), with the user's experiments from the data API and subscription merged in; work runs in it with
    /// the auth details, user data and experiments. A bad result of the work, or a failed sign-in, drops the
    /// token, and the next work signs in again.
    /// </summary>
    [CompilationMapping(SourceConstructFlags.ObjectType)]
    [Serializable]
    public class AuthSession : IAuthSession
    {
        internal IAuthApiClient authApi;

        internal IDapiApiClient dapiApi;

        internal ISubscriptionApiClient subApi;

        internal DoxClient doxApi;

        internal AuthSessionCredentials authSessionCredentials;

        internal EdCredential edCredential;

        internal ILoggerEx log;

        internal ObservableProperty<SessionStatus<AuthSessionStatus>> authSession;

        internal FSharpRef<FSharpOption<Tuple<AuthDetails, AuthUserData>>> authDetailsForRelogin;

        internal FSharpRef<SavedUserExperimentalSettings> userExperimentalSettings;

        internal Lazy<FSharpAsync<AuthSessionDetails>> currentToken;

        internal bool isDisposed;

        public AuthSession(IAuthApiClient authApi, IDapiApiClient dapiApi, ISubscriptionApiClient subApi, DoxClient doxApi,
            AuthSessionCredentials authSessionCredentials, EdCredential edCredential, SavedUserExperimentalSettings experimentalSettings)
        {
            this.authApi = authApi;
            this.dapiApi = dapiApi;
            this.subApi = subApi;
            this.doxApi = doxApi;
            this.authSessionCredentials = authSessionCredentials;
            this.edCredential = edCredential;
            this.log = Logging.Logging.GetLogger("Elvera.Api.AuthSession");
            this.authSession = new ObservableProperty<SessionStatus<AuthSessionStatus>>(SessionStatus<AuthSessionStatus>.Inactive, true);
            this.authDetailsForRelogin = new FSharpRef<FSharpOption<Tuple<AuthDetails, AuthUserData>>>(null);
            this.userExperimentalSettings = new FSharpRef<SavedUserExperimentalSettings>(experimentalSettings ?? SavedUserExperimentalSettings.Empty);
            this.invalidateToken();
        }

        /// <summary>The next work signs in again (once, shared by all the work that waits for it).</summary>
        internal void invalidateToken()
        {
            this.currentToken = new Lazy<FSharpAsync<AuthSessionDetails>>(() =>
            {
                FSharpFunc<Unit, FSharpAsync<Elvera.Batteries.Errors.Result<AuthStatusInternal<Tuple<AuthDetails, AuthUserData>>, Exception>>> getAuthData =
                    new AuthSessionHelpers.LoginStarter(this, this.authSessionCredentials, this.edCredential);
                Task<AuthSessionDetails> login = FSharpAsync.StartAsTask(
                    ExtraTopLevelOperators.DefaultAsyncBuilder.Delay(new AuthSessionHelpers.RelogSessionStarter(this, getAuthData)), null, null);
                return FSharpAsync.AwaitTask(login);
            });
        }

        /// <summary>The session details of a sign-in, published as the session's status.</summary>
        internal FSharpAsync<AuthSessionDetails> getSessionDetails<a>(FSharpAsync<Elvera.Batteries.Errors.Result<AuthSessionDetails, a>> auth)
        {
            return ExtraTopLevelOperators.DefaultAsyncBuilder.Delay(new AuthSessionHelpers.SessionDetailsWorkflow<a>(this, auth));
        }

        /// <summary>The user's own settings, with the dialect of the data API's settings where it has one.</summary>
        internal FSharpOption<Settings> mergeSettings(FSharpOption<Settings> fromDapi, FSharpOption<Settings> userSettings)
        {
            if (fromDapi == null)
                return userSettings;
            if (userSettings == null)
                return fromDapi;
            return fromDapi.Value.DialectStrong != null ? fromDapi : userSettings;
        }

        /// <summary>Runs fn with the current auth details as a task; a failure that remains after the tries gives failValue.</summary>
        internal Task<T> execTaskInAuthContext<T>(T failValue, FSharpFunc<AuthDetails, FSharpAsync<T>> fn)
        {
            return FSharpAsync.StartAsTask(ExtraTopLevelOperators.DefaultAsyncBuilder.Delay(new AuthSessionHelpers.ExecuteWithFailValueDelayed<T>(this, failValue, fn)), null, null);
        }

        FSharpAsync<T> IClientSession<Tuple<AuthDetails, AuthUserData, DapiUserData>, AuthSessionStatus, AuthSessionError>.ExecuteIn<T>(
            FSharpFunc<Tuple<AuthDetails, AuthUserData, DapiUserData>, FSharpAsync<SessionResult<T, AuthSessionError>>> comp)
        {
            return ExtraTopLevelOperators.DefaultAsyncBuilder.Delay(new AuthSessionHelpers.ExecuteInAuthContext<T, AuthSessionError>(this, comp));
        }

        IObservableProperty<SessionStatus<AuthSessionStatus>> IClientSession<Tuple<AuthDetails, AuthUserData, DapiUserData>, AuthSessionStatus, AuthSessionError>.SessionStatus => this.authSession;

        Task<FSharpOption<string>> IAuthSession.GetLimitedAuthKey()
        {
            return this.execTaskInAuthContext<FSharpOption<string>>(null, new AuthSessionHelpers.LimitedLoginKeyRequest(this.authApi));
        }

        IProofitApiClient IAuthSession.ProofitApi => new AuthSessionHelpers.ProofitApiClientAdapter { @this = this, doxApi = this.doxApi };

        void IDisposable.Dispose()
        {
            this.isDisposed = true;
        }
    }
}
