/*
 * Provides a settings view model with fixed values. The constructor turns on default enabling,
 * background checking, forced OAuth with its checkbox, and user logs, and attaches a
 * MultipleDisplaysSettingsViewModelMock. Every other property keeps its type's default, so
 * strings, profiles and all commands are null and the remaining flags are false. The methods do
 * nothing, except ValidateUsername, which accepts any input. No setter raises change notifications
 * despite the ReactiveObject base, so values written through bindings are stored silently.
 */
using System;
using System.Reactive;
using Elvera.AddIn.Interfaces;
using Elvera.AddIn.Interfaces.ViewModels;
using ReactiveUI;
using Unit = System.Reactive.Unit;

namespace Elvera.AddIn.UI.ViewModel.Mock
{
    public class SettingsViewModelViewMock : ReactiveObject, ISettingsViewModel
    {
        public SettingsViewModelViewMock()
        {
            this.EnableElveraByDefault = true;
            this.AllowBackgroundChecking = true;
            this.IsForceOAuthEnabled = true;
            // IsForceOAuthCheckboxEnabled has no setter, so this constructor is the only place it
            // can be assigned.
            this.IsForceOAuthCheckboxEnabled = true;
            this.IsUserLogsEnabled = true;

            // The nested mock is created once and exposed through a get-only property, so the same
            // instance is returned for the life of this object.
            this.MultipleDisplaysSettingsViewModel = new MultipleDisplaysSettingsViewModelMock();
        }

        /// <summary>
        /// TrackingClient is get-only and never assigned, so it is always null here.
        /// </summary>
        public ITrackingClient TrackingClient { get; }

        /// <summary>
        /// LogOut is the only command with a setter, so a caller can attach a real command to it;
        /// every other command stays null.
        /// </summary>
        public ReactiveCommand<object, Unit> LogOut { get; set; }
        public ReactiveCommand OpenRegisterUrl { get; }
        public bool NoAccountData { get; }
        public string LastLoginError { get; }
        public bool IsAuthProxyAuthenticationError { get; }
        public bool IsIE11UpgradeError { get; }
        /// <summary>
        /// Username, Password and the other settable text start null and hold only what a caller
        /// assigns.
        /// </summary>
        public string Username { get; set; }
        public string Password { get; set; }
        public bool CanInstallUpdate { get; }
        public bool CanDownloadUpdate { get; }
        public bool IsDirty { get; }
        public bool IsBusy { get; set; }
        public bool HasCheckedForUpdates { get; set; }
        public bool AlreadyUpToDate { get; set; }
        public bool IsStrictUpdate { get; }
        public bool RememberMyPassword { get; set; }
        public bool DisableAutoFeatures { get; }
        public bool EnableElveraByDefault { get; set; }
        public string EnableElveraByDefaultText { get; }
        public string EnableElveraByDefaultExplanation { get; }
        public string StatusMessage { get; set; }
        public bool DownloadingUpdates { get; set; }
        public bool LoggingIn { get; }
        public IUserProfile LoggedInProfile { get; }
        public IUserFeatures UserFeatures { get; }
        public bool IsLastUserFreemium { get; }
        public bool IsLastUserBusiness { get; }
        public bool IsLastUserMutedAlertsEnabled { get; }
        public bool IsLastUserToneDetectorEnabled { get; }
        public VoxStateType LastUserVoxState { get; }
        public bool HasActiveSubscription { get; }
        public bool IsLoggedInAndNotFreebie { get; }
        public bool IsLoggedIn { get; }

        /// <summary>
        /// None of these commands is created, so a binding that reaches one finds null rather than
        /// a command.
        /// </summary>
        public ReactiveCommand<object, Unit> SignIn { get; }
        public ReactiveCommand SignInFromSidebarClick { get; }
        public ReactiveCommand OpenSocialSigninWindow { get; }
        public ReactiveCommand<Tuple<string, string, string, SigninType>, Unit> SocialSignIn { get; }
        public ReactiveCommand<object, Unit> SocialSignInGoogle { get; }
        public ReactiveCommand<Tuple<string, string>, Unit> OAuthSignIn { get; }
        public ReactiveCommand<object, Unit> OAuthSignInOpenBrowser { get; }
        public IObservable<Unit> SignInClicks { get; }

        public ReactiveCommand CancelSignIn { get; }
        public ReactiveCommand JoinElveraBusinessOpenInBrowser { get; }
        public ReactiveCommand<object, Unit> StartUpdate { get; }
        public ReactiveCommand<object, Unit> CheckForUpdates { get; }
        public ReactiveCommand<object, Unit> DownloadUpdate { get; }
        public ReactiveCommand ShowProxySettings { get; }
        public ReactiveCommand OpenPersonalDictionaryUrl { get; }
        public ReactiveCommand OpenDialectUrl { get; }
        public ReactiveCommand OpenAccountUrl { get; }
        public ReactiveCommand OpenSubscriptionUrl { get; }
        public ReactiveCommand<object, Unit> NavigateToUpgradePageSettingsWindow { get; }
        public ReactiveCommand<object, Unit> NavigateToUpgradePageGoalsWindow { get; }
        public ReactiveCommand<object, Unit> OpenSupportUrl { get; }
        public ReactiveCommand<object, Unit> OpenFaqUrl { get; }
        public ReactiveCommand OpenTermsOfServiceUrl { get; }
        public ReactiveCommand SendEnvironmentInfo { get; }

        /// <summary>
        /// The proxy credential properties start as null strings and false flags, and they keep
        /// whatever is assigned without validation.
        /// </summary>
        public bool IsUsingProxyCredentials { get; set; }
        public string ProxyCredentialsUsername { get; set; }
        public string ProxyCredentialsDomain { get; set; }
        public string ProxyCredentialsPassword { get; set; }
        public bool IsPoxyCredentialChanged { get; set; }
        public ReactiveCommand ShowElveraProxySettingsWindow { get; }
        public ReactiveCommand SaveElveraProxyCredentials { get; }
        public ReactiveCommand OpenForgetPasswordUrl { get; }
        public ReactiveCommand OpenSupportUrlUpgradeIE11 { get; }

        public string AddInVersion { get; }
        public string EnterpriseManagedBy { get; }
        public string EnterpriseManagedSsoId { get; }
        public bool AllowBackgroundChecking { get; set; }
        public string AllowBackgroundCheckingExplanation { get; }
        public bool IsOutlook2013OrLater { get; }
        public string AboutWindowCopyright { get; }
        public bool ShowProxySettingsOnAboutWindow { get; }
        public bool IsForceOAuthEnabled { get; set; }
        public bool IsForceOAuthCheckboxEnabled { get; }
        public bool IsUserLogsEnabled { get; set; }

        public IMultipleDisplaysSettingsViewModel MultipleDisplaysSettingsViewModel { get; }
        public ReactiveCommand TrackSupportWindowShowDisplaySettingsClick { get; }

        /// <summary>
        /// ClearError has nothing to reset, since LastLoginError is never set and stays null.
        /// </summary>
        public void ClearError()
        {
        }

        /// <summary>
        /// Dispose releases nothing because the mock creates no subscriptions of its own.
        /// </summary>
        public void Dispose() { }

        public void SocialSignInError(string errorMessage, string email) { }

        /// <summary>
        /// Returns true for every name, including null or empty, so every username passes
        /// validation.
        /// </summary>
        public bool ValidateUsername(string userName)
        {
            return true;
        }
    }
}
