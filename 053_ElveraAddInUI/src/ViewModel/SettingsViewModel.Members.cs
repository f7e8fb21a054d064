using System;
using System.Reactive;
using System.Reactive.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Elvera.AddIn.Interfaces;
using Elvera.AddIn.Interfaces.ViewModels;
using Elvera.AddIn.UI.View;
using Elvera.AddIn.UI.View.Helpers;
using Elvera.Api.Interfaces;
using Elvera.Auth.Interfaces;
using ReactiveUI;

namespace Elvera.AddIn.UI.ViewModel
{
    using Resources = Elvera.AddIn.UI.Properties.Resources;

    /// <summary>
    /// The members of <see cref="ISettingsViewModel"/> that the other parts of the class set up in
    /// the constructor and use: the state properties over their fields, the command handlers the
    /// constructor names, and the sign-in error texts.
    /// </summary>
    public partial class SettingsViewModel
    {
        private static readonly Regex EmailPattern = new Regex(@"^[^@\s]+@[^@\s]+\.[^@\s]+$");

        private readonly IPlatformService platformService;
        private readonly IEndpointsApiClient endpointsApi;
        private readonly IAuthApiClient authApiClient;
        private readonly WindowPopUpWrapper<UnifiedSignInWindow> unifiedSignInWindow;
        private readonly WindowPopUpWrapper<SocialSigninWindow> socialSigninWindow;
        private readonly ISignInOAuthUrlProvider signinUrlProvider;
        private readonly CommandHandlers handlers;

        private OAuthCodesVerifier? pendingOAuthCodes;

        public ITrackingClient TrackingClient => tracking;

        public string Username
        {
            get => username;
            set => this.RaiseAndSetIfChanged(ref username, value);
        }

        public string Password
        {
            get => password;
            set => this.RaiseAndSetIfChanged(ref password, value);
        }

        public string StatusMessage
        {
            get => statusMessage;
            set => this.RaiseAndSetIfChanged(ref statusMessage, value);
        }

        public string AddInVersion { get; }

        public string AboutWindowCopyright { get; }

        public bool IsOutlook2013OrLater { get; }

        public IMultipleDisplaysSettingsViewModel MultipleDisplaysSettingsViewModel { get; }

        public bool NoAccountData => noAccountData.Value;

        public bool WebErrorOnConnecting => webErrorOnConnecting.Value;

        public string LastLoginError => lastLoginError.Value;

        public bool IsAuthProxyAuthenticationError => isAuthProxyAuthenticationError.Value;

        public bool IsIE11UpgradeError => isIE11UpgradeError.Value;

        public string UserNameProfile => userNameProfile.Value;

        public bool LoggingIn => loggingIn.Value;

        public IUserProfile LoggedInProfile => loggedInProfile.Value;

        public IUserFeatures UserFeatures => userFeatures.Value;

        public bool IsLoggedIn => isLoggedIn.Value;

        public bool IsLastUserFreemium => isLastUserFreemium.Value;

        public bool IsLastUserBusiness => isLastUserBusiness.Value;

        public bool IsLastUserMutedAlertsEnabled => isLastUserMutedAlertsEnabled.Value;

        public bool IsLastUserToneDetectorEnabled => isLastUserToneDetectorEnabled.Value;

        public VoxStateType LastUserVoxState => lastUserVoxState.Value;

        public bool HasActiveSubscription => hasActiveSubscription.Value;

        public bool IsLoggedInAndNotFreebie => isLoggedInAndNotFreebie.Value;

        public string EnterpriseManagedBy => enterpriseManagedBy.Value;

        public string EnterpriseManagedSsoId => enterpriseManagedSsoId.Value;

        public bool ShowProxySettingsOnAboutWindow => showProxySettingsOnAboutWindow.Value;

        public bool IsDirty
        {
            get => isDirty;
            private set => this.RaiseAndSetIfChanged(ref isDirty, value);
        }

        public bool IsBusy
        {
            get => isBusy;
            set => this.RaiseAndSetIfChanged(ref isBusy, value);
        }

        public bool RememberMyPassword
        {
            get => userSettings.RememberMyPassword;
            set
            {
                userSettings.RememberMyPassword = value;
                this.RaisePropertyChanged();
            }
        }

        public bool DisableAutoFeatures => disableAutoFeatures.Value;

        /// <summary>Writes the host's setting; the property follows it (and stays off for a managed account).</summary>
        public bool EnableElveraByDefault
        {
            get => enableElveraByDefault.Value;
            set => userSettings.GetHostSpecific(applicationType).EnableElveraByDefault = value;
        }

        public string EnableElveraByDefaultText => hostApplication.ApplicationName;

        public string EnableElveraByDefaultExplanation => enableElveraByDefaultExplanation.Value;

        /// <summary>Writes the host's setting; the property follows it (and stays off for a managed account).</summary>
        public bool AllowBackgroundChecking
        {
            get => allowBackgroundChecking.Value;
            set => userSettings.GetHostSpecific(applicationType).AllowBackgroundChecking = value;
        }

        public string AllowBackgroundCheckingExplanation => allowBackgroundCheckingExplanation.Value;

        public bool IsForceOAuthEnabled
        {
            get => isForceOAuthEnabled;
            set
            {
                userSettings.ForceOAuth = value;
                this.RaiseAndSetIfChanged(ref isForceOAuthEnabled, value);
            }
        }

        public bool IsForceOAuthCheckboxEnabled { get; }

        /// <summary>Turns the user's logs on or off; the property shows whether they are on.</summary>
        public bool IsUserLogsEnabled
        {
            get => isUserLogsEnabled;
            set
            {
                appSettings.SwitchUserLogs(value);
                this.RaiseAndSetIfChanged(ref isUserLogsEnabled, appSettings.EnableLogs);
            }
        }

        public bool IsUsingProxyCredentials
        {
            get => isUsingProxyCredentials;
            set => this.RaiseAndSetIfChanged(ref isUsingProxyCredentials, value);
        }

        public string ProxyCredentialsUsername
        {
            get => proxyCredentialsUsername;
            set => this.RaiseAndSetIfChanged(ref proxyCredentialsUsername, value);
        }

        public string ProxyCredentialsDomain
        {
            get => proxyCredentialsDomain;
            set => this.RaiseAndSetIfChanged(ref proxyCredentialsDomain, value);
        }

        public string ProxyCredentialsPassword
        {
            get => proxyCredentialsPassword;
            set => this.RaiseAndSetIfChanged(ref proxyCredentialsPassword, value);
        }

        public bool IsPoxyCredentialChanged
        {
            get => isPoxyCredentialChanged;
            set => this.RaiseAndSetIfChanged(ref isPoxyCredentialChanged, value);
        }

        public bool CanInstallUpdate => canInstallUpdate.Value;

        public bool CanDownloadUpdate => canDownloadUpdate.Value;

        public bool CanCheckForUpdate => canCheckForUpdate.Value;

        public bool CanCheckForSilentUpdate => canCheckForSilentUpdate.Value;

        public bool IsStrictUpdate => isStrictUpdate.Value;

        public bool HasCheckedForUpdates
        {
            get => hasCheckedForUpdates;
            set => this.RaiseAndSetIfChanged(ref hasCheckedForUpdates, value);
        }

        public bool AlreadyUpToDate
        {
            get => alreadyUpToDate;
            set => this.RaiseAndSetIfChanged(ref alreadyUpToDate, value);
        }

        public bool DownloadingUpdates
        {
            get => downloadingUpdates;
            set => this.RaiseAndSetIfChanged(ref downloadingUpdates, value);
        }

        public string DownloadingUpdatesMessage
        {
            get => downloadingUpdatesMessage;
            private set => this.RaiseAndSetIfChanged(ref downloadingUpdatesMessage, value);
        }

        public bool InstallingUpdates
        {
            get => installingUpdates;
            private set => this.RaiseAndSetIfChanged(ref installingUpdates, value);
        }

        public string InstallingUpdatesMessage
        {
            get => installingUpdatesMessage;
            private set => this.RaiseAndSetIfChanged(ref installingUpdatesMessage, value);
        }

        public bool InstalledUpdates
        {
            get => installedUpdates;
            private set => this.RaiseAndSetIfChanged(ref installedUpdates, value);
        }

        public bool IsWaitingForUpdate
        {
            get => isWaitingForUpdate;
            private set => this.RaiseAndSetIfChanged(ref isWaitingForUpdate, value);
        }

        public ReactiveCommand<object, Unit> LogOut { get; }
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
        public ReactiveCommand OpenRegisterUrl { get; }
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
        public ReactiveCommand ShowElveraProxySettingsWindow { get; }
        public ReactiveCommand SaveElveraProxyCredentials { get; }
        public ReactiveCommand OpenForgetPasswordUrl { get; }
        public ReactiveCommand OpenSupportUrlUpgradeIE11 { get; }

        /// <summary>An empty or malformed email sets the sign-in error and fails the check.</summary>
        public bool ValidateUsername(string userName)
        {
            if (string.IsNullOrWhiteSpace(userName))
            {
                signInStatusSubject.OnNext(SignInStatus.EmptyLogin);
                socialSigninErrorsSubject.OnNext(null);
                return false;
            }

            if (!EmailPattern.IsMatch(userName.Trim()))
            {
                signInStatusSubject.OnNext(SignInStatus.InvalidEmail);
                socialSigninErrorsSubject.OnNext(null);
                return false;
            }

            return true;
        }

        public void ClearError()
        {
            signInStatusSubject.OnNext(SignInStatus.OK);
            socialSigninErrorsSubject.OnNext(null);
        }

        public void SocialSignInError(string errorMessage, string email)
        {
            signInStatusSubject.OnNext(SignInStatus.SocialSigninError);
            socialSigninErrorsSubject.OnNext(Tuple.Create(errorMessage, email));
        }

        public void Dispose() => disposable.Dispose();

        /// <summary>The message for an auth status that is not logged in (null when it is).</summary>
        internal static string EdAuthStatusToMessage(AuthStatus authStatus, bool isConnectionStatus)
        {
            var reason = authStatus == null ? null : ErrorOf(authStatus.Item);
            if (reason == null)
            {
                return null;
            }

            if (reason.IsAuthUserNotFound)
            {
                return Resources.LogInStatus_UserNotFound;
            }

            if (reason.IsAuthUserNotAuthorized)
            {
                return Resources.LogInStatus_NotAuthorized;
            }

            if (reason.IsAuthProxyAuthenticationRequired)
            {
                return Resources.LogInStatus_ProxyAuthenticationRequired;
            }

            if (reason.IsAuthTooManyAttempts)
            {
                return Resources.LogInStatus_TooManyAttempts;
            }

            return Resources.LogInStatus_OtherError;
        }

        private static Elvera.Auth.Interfaces.AuthStatusError ErrorOf<T>(AuthStatusInternal<T> status) =>
            (status as AuthStatusInternal<T>.AuthStatusError)?.Item;

        private string ParseCurrentSessionStatus(SessionStatus<AuthSessionStatus> status) =>
            status is SessionStatus<AuthSessionStatus>.Active active
                ? EdAuthStatusToMessage(active.Item.AuthStatus, false)
                : null;

        private static string ParseSocialSigninError(string errorCode)
        {
            switch (errorCode)
            {
                case null:
                    return null;
                case "UPGRADE_BROWSER":
                case "SET_IE11_MANUALLY":
                    return Resources.LogInStatus_UpgradeBrowser;
                default:
                    return Resources.LogInStatus_OtherError;
            }
        }

        private Task OpenSocialSigninWindowCommand(object provider) => handlers.SocialSignInAsync(provider);

        /// <summary>
        /// Browser sign-in: a new PKCE verifier and its challenge; the sign-in page for the challenge
        /// opens in the browser, and the code it hands back is exchanged with the verifier (OAuthSignIn).
        /// </summary>
        private async Task OAuthSignInOpenBrowserCommand(object _)
        {
            ClearError();
            OAuthCodesVerifier codes;
            using (var oauth = new Elvera.Auth.OAuth())
            {
                var verifier = oauth.GenerateRandomCodeVerifier();
                codes = new OAuthCodesVerifier(verifier, oauth.CalculateCodeChallenge(verifier));
            }

            oauthCodes.OnNext(codes);
            platformService.OpenUrlInBrowser(await signinUrlProvider.GetSignInOAuthUrl(codes.CodeChallenge, true));
        }

        private Task OAuthSignInCommand(Tuple<string, string> codeAndVerifier) =>
            handlers.SignInWithOAuthAsync(Tuple.Create(codeAndVerifier.Item1, codeAndVerifier.Item2 ?? pendingOAuthCodes?.CodeVerifier));

        private Task SocialSignInCommand(Tuple<string, string, string, SigninType> cookies) => handlers.SignInWithCookiesAsync(cookies);

        private Task SocialSignInGoogleCommand(object token) => handlers.SignInWithGoogleTokenAsync(token);

        private Task SignInCommand(object _) => handlers.SignInAsync();

        private Task StartUpdateCommand(object arg) => handlers.RunUpdateAsync(arg);

        private Task DownloadUpdateCommand(object _) => DownloadUpdateFromSettings();

        private Task LogOutHandler(object _) => SignOutFromSettings();

        private Task OpenSubscriptionUrlCommand(object campaignParams) => NavigateToUpgradePageHandler(campaignParams);

        private void SilentCheckForUpdatesCommand(bool _) => AutomaticUpdateCheck();

        /// <summary>
        /// Keeps the verifier of the browser sign-in in progress, and listens on the pipe that its
        /// challenge names, where the elvera:// URL handler writes the code and the challenge it was
        /// given: a code for this challenge is exchanged with the verifier (OAuthSignIn). A new
        /// sign-in or Cancel stops the listening; a signed-in user ends the sign-in.
        /// </summary>
        private IDisposable InitOAuth(IAddInApplication application) =>
            new System.Reactive.Disposables.CompositeDisposable(
                oauthCodes.Subscribe(codes => pendingOAuthCodes = codes),
                oauthCodes
                    .Select(codes => codes == null
                        ? Observable.Empty<Tuple<string, string>>()
                        : Observable.Using(
                                () => new Elvera.Auth.OAuthPipeServer(codes.Value.CodeChallenge),
                                server => Observable.FromAsync(token => server.WaitForMessage(token)))
                            .Where(received => received?.CodeChallenge == codes.Value.CodeChallenge)
                            .Select(received => Tuple.Create(received.Value.Code, codes.Value.CodeVerifier)))
                    .Switch()
                    .ObserveOn(dispatcherScheduler)
                    .Subscribe(codeAndVerifier => OAuthSignIn.Execute(codeAndVerifier).Subscribe()),
                application.UserProfile.Where(profile => profile != null).Subscribe(_ => pendingOAuthCodes = null));

        private void UserSignedInSubscribeCommand((SigninType signInType, IUserProfile userProfile) signedIn)
        {
            if (signedIn.userProfile == null)
            {
                return;
            }

            log.Info($"Signed in ({signedIn.signInType}).");
            if (!RememberMyPassword)
            {
                Password = string.Empty;
            }
        }

        private void UserRequestStatusChanged(Tuple<SigninType, SessionStatus<AuthSessionStatus>> status) =>
            IsBusy = status.Item2?.IsRequesting ?? false;

        /// <summary>Typing a user name or password makes the form dirty again and clears the last error.</summary>
        private void LinkStatusesUpdateCommand(int _)
        {
            IsDirty = true;
            ClearError();
        }

        private void LinkProxyCredentialsStatusesUpdateCommand(int _) => IsPoxyCredentialChanged = true;

        /// <summary>An account that a business or a free group manages: its automatic options are off.</summary>
        private bool CheckIfUserIsFreemiumOrNotAFreebie(IUserProfile profile) =>
            profile.UserProfileData != null && (profile.UserProfileData.InstitutionId > 0 || profile.UserProfileData.HasFreebieGroup);

        private string GetExplanationForElveraByDefault(bool managed) =>
            managed ? Resources.SettingsWindow_Other_EnterpriseOption_Disabled : string.Empty;

        private void UpdateDownloadProgress(double percent) =>
            DownloadingUpdatesMessage = $"{Resources.Settings_DownloadingUpdatesInitial} {percent:0}%";

        /// <summary>Installs the downloaded update; the result is the status message, also shown when asked.</summary>
        private async Task RunUpdate(bool silent, bool showMessage)
        {
            var message = await InstallUpdate(silent);
            StatusMessage = message;
            if (showMessage)
            {
                dialogService.ShowMessage(message);
            }
        }

        /// <summary>Who asks the update feed: the signed-in user's id, plan and institution, and this version.</summary>
        private UserInfo GetUserInfo()
        {
            var data = LoggedInProfile?.UserProfileData;
            return new UserInfo(
                data?.UserId,
                !(data?.IsFreeUser ?? true),
                data?.HasActiveSubscription ?? false,
                data != null && data.InstitutionId > 0 ? Microsoft.FSharp.Core.FSharpOption<long>.Some(data.InstitutionId) : null,
                AddInVersion,
                Microsoft.FSharp.Collections.ListModule.OfSeq(data?.ExperimentalGroups ?? new string[0]));
        }

        private sealed partial class CommandHandlers
        {
            private readonly SettingsViewModel viewModel;
            private readonly WindowPopUpWrapper<SocialSigninWindow> socialSigninWindow;
            private readonly IUserSettings userSettings;
            private readonly IAddInApplication addInApplication;
            private readonly IPlatformService platformService;
            private readonly IEndpointsApiClient endpointsApi;

            internal CommandHandlers(SettingsViewModel viewModel)
            {
                this.viewModel = viewModel;
                socialSigninWindow = viewModel.socialSigninWindow;
                userSettings = viewModel.userSettings;
                addInApplication = viewModel.addInApplication;
                platformService = viewModel.platformService;
                endpointsApi = viewModel.endpointsApi;
            }
        }
    }
}
