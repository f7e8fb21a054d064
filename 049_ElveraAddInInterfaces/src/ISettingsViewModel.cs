/*
 * ReactiveUI view model behind the settings, sign-in, update, proxy and about screens. Read-only
 * flags such as IsLoggedIn, LoggingIn and the update checks expose state to views, writable ones
 * carry user choices back, and ReactiveCommands start sign-in variants, update checks, downloads
 * and installs, and open external pages. The IsLastUser* flags and LastUserVoxState describe the
 * last user, separately from LoggedInProfile.
 */
using System;
using System.Reactive;
using ReactiveUI;
using Elvera.AddIn.Interfaces.ViewModels;

namespace Elvera.AddIn.Interfaces {
    public interface ISettingsViewModel : IViewModel, IDisposable {
        ITrackingClient TrackingClient { get; }

        ReactiveCommand<object, Unit> LogOut { get; }

        ReactiveCommand OpenRegisterUrl { get; }

        bool NoAccountData { get; }

        string LastLoginError { get; }

        bool IsAuthProxyAuthenticationError { get; }

        bool IsIE11UpgradeError { get; }

        string Username { get; set; }

        string Password { get; set; }

        /// <summary>
        /// Read-only, so views only observe update availability; the StartUpdate and DownloadUpdate
        /// commands are the actions.
        /// </summary>
        bool CanInstallUpdate { get; }

        bool CanDownloadUpdate { get; }

        bool IsDirty { get; }

        bool IsBusy { get; set; }

        /// <summary>
        /// Writable, so the update-check outcome can be recorded on the view model by whoever
        /// performs the check.
        /// </summary>
        bool HasCheckedForUpdates { get; set; }

        bool AlreadyUpToDate { get; set; }

        bool IsStrictUpdate { get; }

        bool RememberMyPassword { get; set; }

        bool DisableAutoFeatures { get; }

        /// <summary>
        /// A writable flag paired with read-only label and explanation strings, so the view binds
        /// choice and text separately.
        /// </summary>
        bool EnableElveraByDefault { get; set; }
        string EnableElveraByDefaultText { get; }

        string EnableElveraByDefaultExplanation { get; }

        string StatusMessage { get; set; }

        bool DownloadingUpdates { get; set; }

        bool LoggingIn { get; }

        IUserProfile LoggedInProfile { get; }

        IUserFeatures UserFeatures { get; }

        bool IsLastUserFreemium { get; }

        bool IsLastUserBusiness { get; }

        bool IsLastUserMutedAlertsEnabled { get; }

        bool IsLastUserToneDetectorEnabled { get; }

        /// <summary>
        /// Enum counterpart to the IsLastUser* bools above, kept for the last user.
        /// </summary>
        VoxStateType LastUserVoxState { get; }

        bool HasActiveSubscription { get; }

        bool IsLoggedInAndNotFreebie { get; }

        bool IsLoggedIn { get; }

        /// <summary>
        /// Reports a failed social sign-in with its message and the email tried; returns nothing.
        /// </summary>
        void SocialSignInError(string errorMessage, string email);

        ReactiveCommand<object, Unit> SignIn { get; }

        ReactiveCommand SignInFromSidebarClick { get; }

        ReactiveCommand OpenSocialSigninWindow { get; }

        /// <summary>
        /// The SigninType in the tuple tells which sign-in variant supplied the three strings.
        /// </summary>
        ReactiveCommand<Tuple<string, string, string, SigninType>, Unit> SocialSignIn { get; }

        ReactiveCommand<object, Unit> SocialSignInGoogle { get; }

        ReactiveCommand<Tuple<string, string>, Unit> OAuthSignIn { get; }

        ReactiveCommand<object, Unit> OAuthSignInOpenBrowser { get; }

        /// <summary>
        /// Plain Unit stream for subscribers that only need to know a sign-in click happened,
        /// without running a command.
        /// </summary>
        IObservable<Unit> SignInClicks { get; }

        ReactiveCommand CancelSignIn { get; }

        ReactiveCommand JoinElveraBusinessOpenInBrowser { get; }

        ReactiveCommand<object, Unit> StartUpdate { get; }

        ReactiveCommand<object, Unit> CheckForUpdates { get; }

        ReactiveCommand<object, Unit> DownloadUpdate { get; }

        ReactiveCommand ShowProxySettings { get; }

        ReactiveCommand OpenPersonalDictionaryUrl { get; }

        ReactiveCommand OpenDialectUrl { get; }

        ReactiveCommand OpenAccountUrl { get; }

        ReactiveCommand OpenSubscriptionUrl { get; }

        ReactiveCommand<object, Unit> NavigateToUpgradePageSettingsWindow { get; }

        ReactiveCommand<object, Unit> NavigateToUpgradePageGoalsWindow { get; }

        ReactiveCommand<object, Unit> OpenSupportUrl { get; }

        ReactiveCommand<object, Unit> OpenFaqUrl { get; }

        ReactiveCommand OpenTermsOfServiceUrl { get; }

        ReactiveCommand SendEnvironmentInfo { get; }

        /// <summary>
        /// A toggle followed by three writable strings for proxy username, domain and password.
        /// </summary>
        bool IsUsingProxyCredentials { get; set; }

        string ProxyCredentialsUsername { get; set; }

        string ProxyCredentialsDomain { get; set; }

        string ProxyCredentialsPassword { get; set; }

        bool IsPoxyCredentialChanged { get; set; }

        ReactiveCommand ShowElveraProxySettingsWindow { get; }

        ReactiveCommand SaveElveraProxyCredentials { get; }

        ReactiveCommand OpenForgetPasswordUrl { get; }

        ReactiveCommand OpenSupportUrlUpgradeIE11 { get; }

        string AddInVersion { get; }

        string EnterpriseManagedBy { get; }

        string EnterpriseManagedSsoId { get; }

        /// <summary>
        /// Writable flag with a read-only explanation string, as with EnableElveraByDefault above.
        /// </summary>
        bool AllowBackgroundChecking { get; set; }

        string AllowBackgroundCheckingExplanation { get; }

        bool IsOutlook2013OrLater { get; }

        string AboutWindowCopyright { get; }

        bool ShowProxySettingsOnAboutWindow { get; }

        /// <summary>
        /// Value and enabled state are split, so the checkbox can be greyed out independently of
        /// its value.
        /// </summary>
        bool IsForceOAuthEnabled { get; set; }

        bool IsForceOAuthCheckboxEnabled { get; }

        bool IsUserLogsEnabled { get; set; }

        IMultipleDisplaysSettingsViewModel MultipleDisplaysSettingsViewModel { get; }

        /// <summary>
        /// Returns a bool verdict for a candidate user name.
        /// </summary>
        bool ValidateUsername(string userName);

        void ClearError();
    }
}
