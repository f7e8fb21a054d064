/*
 * Application-wide add-in contract exposing user settings, the observable profile, spellchecking
 * API and session status, and the host Office application. Credentials come in through one setter
 * per credential kind, matching the slots of AccountCredentialsTuple. It also serves ribbon view
 * models and holds the most recent document, window and tracking client as options that may be
 * None. It owns the UI-initialized and shutdown hooks.
 */
using Elvera.Api.Data;
using Elvera.Api.Interfaces;
using Elvera.Auth.AuthApi;
using Elvera.Auth.DapiApi;
using Elvera.Batteries;
using LanguageExt;
using NetOffice.OfficeApi;
using NetOffice.WordApi;

namespace Elvera.AddIn.Interfaces
{
    public interface IAddInApplication
    {
        IUserSettings UserSettings { get; }

        IObservableProperty<IUserProfile> UserProfile { get; }

        IObservableProperty<ISpellcheckingApi> SpellcheckingApi { get; }

        IObservableProperty<SessionStatus<AuthSessionStatus>> CurrentSessionStatus { get; }

        IOfficeApplicationInfo HostApplication { get; }

        void SetUserCredentials(UserAccountCredentials userAccountCredentials);

        void SetAuthTokenCredentials(UserAccountTokenCredentials userAccountTokenCredentials);

        void SetUserGoogleCredentials(UserAccountGoogleCredentials userAccountGoogleCredentials);

        void SetUserOAuthCredentials(UserAccountOAuthCredentials userAccountOAuthCredentials);

        void Shutdown();

        IRibbonViewModel GetRibbonViewModel(IRibbonControl control);

        bool TryActivateReply(IRibbonControl control);

        void EnableCheckingForAll();

        Option<Document> RecentDocument { get; }

        Option<IOfficeWindow> RecentOfficeWindow { get; }

        Option<IDocumentSpecificTrackingClient> RecentDocumentTracking { get; }

        UnifiedSigninTypes UnifiedSigninType { get; }

        void OnApplicationUIInitialized();
    }
}
