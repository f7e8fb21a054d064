/*
 * Builds the settings view model. The constructor copies its services into fields, seeds the
 * username and proxy credentials from stored settings, and creates every command. It then wires
 * many derived properties to the add-in's user profile stream, its session status stream, the
 * stored update info and two private subjects that carry sign-in and social sign-in errors.
 * Sign-in commands merge into one stream of sign-in types that is paired with later profile and
 * session changes and passed to handlers defined elsewhere in the class. The subscriptions that
 * are not owned by a property go into `disposable`, so `Dispose` can end them.
 */
using System;
using System.Diagnostics;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Elvera.AddIn.Interfaces;
using Elvera.AddIn.Utils.WinApiUtils;
using Elvera.AddIn.UI.View;
using Elvera.AddIn.UI.View.Helpers;
using Elvera.AddIn.UI.Properties;
using Elvera.Api;
using Elvera.Api.Data;
using Elvera.Api.Interfaces;
using Elvera.Auth.Interfaces;
using Microsoft.FSharp.Core;
using Ninject;
using ReactiveUI;
using Elvera.Logging;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using LanguageExt;
using Elvera.AddIn.Interfaces.Diagnostics;
using Elvera.AddIn.UI.View.ViewsNew;
using Elvera.Auth.Data;
using Elvera.Auth;
using Elvera.Auth.AuthApi;
using Elvera.Tracking;
using Elvera.AddIn.Model;

namespace Elvera.AddIn.UI.ViewModel
{
    using Resources = Elvera.AddIn.UI.Properties.Resources;

    public partial class SettingsViewModel : ReactiveObject, ISettingsViewModel, IDisposable
    {
        readonly ILoggerEx log = Elvera.Logging.Logging.GetLogger<SettingsViewModel>();

        /// <summary>
        /// Latest sign-in validation outcome; it feeds both `LastLoginError` and
        /// `IsIE11UpgradeError`, so an error message appears only after something pushes a value
        /// here.
        /// </summary>
        readonly Subject<SignInStatus> signInStatusSubject = new();
        /// <summary>
        /// Social sign-in errors as pairs whose first item is the error code, for example
        /// "UPGRADE_BROWSER"; each consumer below wraps it in its own `Publish().RefCount()`.
        /// </summary>
        readonly Subject<Tuple<string, string>> socialSigninErrorsSubject = new();

        /// <summary>
        /// OAuth code stream; `CancelSignIn` pushes null into it to end a pending OAuth exchange
        /// without a code.
        /// </summary>
        readonly Subject<OAuthCodesVerifier?> oauthCodes = new();

        string username = string.Empty;

        string password = string.Empty;
        string statusMessage = string.Empty;

        string proxyCredentialsUsername = string.Empty;

        string proxyCredentialsDomain = string.Empty;

        bool isPoxyCredentialChanged = true;

        string proxyCredentialsPassword = string.Empty;

        /// <summary>
        /// Starts at the initial downloading text, so the view shows a message before any download
        /// progress arrives.
        /// </summary>
        string downloadingUpdatesMessage = Resources.Settings_DownloadingUpdatesInitial;

        string installingUpdatesMessage = Resources.Settings_InstallingUpdates;

        public SettingsViewModel(
            IUserSettings userSettings,
            IFeaturesProvider featuresProvider,
            IHostApplicationEvents hostApplicationEvents,
            IAddInApplication addInApplication,
            IUpdateService updateService,
            IEndpointsApiClient endpointsApi,
            IAuthApiClient authApiClient,
            IPlatformService platformService,
            WindowPopUpWrapper<UnifiedSignInWindow> unifiedSignInWindow,
            WindowPopUpWrapper<SocialSigninWindow> socialSigninWindow,
            WindowPopUpWrapper<ProxySettingsWindowNew> proxySettingsWindow,
            TrackingClient tracking,
            [Named("dispatcherScheduler")] IScheduler dispatcherScheduler,
            IDialogService dialogService,
            IDiagnosticHelper diagnosticHelper,
            ILogExtractor logExtractor,
            IAppSettings appSettings,
            IAddInVersionProvider addInVersionProvider,
            IWinApi winApi,
            ISignInOAuthUrlProvider signinUrlProvider)
        {
            // Assigning through the property raises change notification, and the
            // `Username`/`Password` watcher created later then sees this stored name as its first
            // value.
            Username = userSettings.GetUserName();
            AddInVersion = addInVersionProvider.AddInProductVersion;

            hostApplication = hostApplicationEvents.Host.Value;
            this.applicationType = hostApplication.ApplicationType;

            this.tracking = tracking;

            this.dispatcherScheduler = dispatcherScheduler;
            this.dialogService = dialogService;
            this.diagnosticHelper = diagnosticHelper;
            this.logExtractor = logExtractor;
            this.appSettings = appSettings;
            this.addInVersionProvider = addInVersionProvider;
            this.winApi = winApi;
            this.userSettings = userSettings;
            this.addInApplication = addInApplication;
            this.updateService = updateService;
            this.platformService = platformService;
            this.endpointsApi = endpointsApi;
            this.authApiClient = authApiClient;
            this.unifiedSignInWindow = unifiedSignInWindow;
            this.socialSigninWindow = socialSigninWindow;
            this.signinUrlProvider = signinUrlProvider;
            // The handler object gets this instance before any command or derived property below
            // has been assigned.
            this.handlers = new CommandHandlers(this);

            IsUsingProxyCredentials = this.userSettings.UseUserProxySettingsCredentials;
            // Stored credentials can be null; in that case the three proxy fields keep their
            // empty-string defaults.
            if (this.userSettings.UserProxySettingsCredentials != null)
            {
                ProxyCredentialsUsername = this.userSettings.UserProxySettingsCredentials.Username;
                ProxyCredentialsPassword = this.userSettings.UserProxySettingsCredentials.Password;
                ProxyCredentialsDomain = this.userSettings.UserProxySettingsCredentials.Domain;
            }

            // Marks loading as failed unless the host connected the add-in at startup; any
            // exception is swallowed so that building the view model still goes on.
            try
            {
                if (!hostApplication.ConnectModeIsStartup)
                {
                    userSettings.SetLoadingFailed();
                }
            }
            catch
            {
                // ignored
            }

            // Captured once and reused by every session-based pipeline below, so all of them
            // observe the same source.
            var currentSessionStatus = addInApplication.CurrentSessionStatus;

            // Like the other sign-in commands below, this one can run only while `IsDirty` is
            // true; the flag is read on the dispatcher so that `CanExecute` changes reach the UI
            // thread.
            OpenSocialSigninWindow = ReactiveCommand.CreateFromTask<object>(
                this.OpenSocialSigninWindowCommand,
                this.WhenAnyValue(dirty => dirty.IsDirty)
                    .ObserveOn(dispatcherScheduler));

            // Has no can-execute condition, so apart from the usual block while it is running, it
            // is always available.
            OAuthSignInOpenBrowser = ReactiveCommand.CreateFromTask<object>(
                this.OAuthSignInOpenBrowserCommand);

            OAuthSignIn = ReactiveCommand.CreateFromTask<Tuple<string, string>>(
                this.OAuthSignInCommand,
                this.WhenAnyValue(dirty => dirty.IsDirty)
                    .ObserveOn(dispatcherScheduler));

            SocialSignIn = ReactiveCommand.CreateFromTask<Tuple<string, string, string, SigninType>>(
                this.SocialSignInCommand,
                this.WhenAnyValue(dirty => dirty.IsDirty)
                    .ObserveOn(dispatcherScheduler));

            SocialSignInGoogle = ReactiveCommand.CreateFromTask<object>(
                this.SocialSignInGoogleCommand,
                this.WhenAnyValue(dirty => dirty.IsDirty)
                    .ObserveOn(dispatcherScheduler));

            SignIn = ReactiveCommand.CreateFromTask<object>(
                this.SignInCommand,
                this.WhenAnyValue(dirty => dirty.IsDirty)
                    .ObserveOn(dispatcherScheduler));

            // A ReactiveCommand emits each time an execution completes, so this stream yields one
            // tagged `SigninType` per finished sign-in attempt, whichever of the four commands
            // ran.
            var signInClicked = Observable
                .Merge(
                    SignIn.Select(_ => SigninType.UsernamePassword),
                    SocialSignIn.Select(_ => SigninType.SignInWindow),
                    SocialSignInGoogle.Select(_ => SigninType.GoogleSocialSignIn),
                    OAuthSignIn.Select(_ => SigninType.OAuthSignIn));

            //This way we will be able to dispose the Observables thrown from our Commands
            disposable = new CompositeDisposable(
                signInClicked
                    .Select(
                        x =>
                            (from up in addInApplication.UserProfile
                             select new { signInType = x, userProfile = up })
                                .DistinctUntilChanged()
                                .Select(y => (signInType: y.signInType, userProfile: y.userProfile))
                    )
                    .Switch()
                    .Subscribe(this.UserSignedInSubscribeCommand),

                signInClicked
                    .Select(x =>
                            (from s in currentSessionStatus
                             select new { signInType = x, sessionStatus = s })
                                .DistinctUntilChanged()
                                .Select(y => Tuple.Create(y.signInType, y.sessionStatus))
                    )
                    .Switch()
                    .Subscribe(this.UserRequestStatusChanged),

                InitOAuth(addInApplication)
                );

            // Unlike `signInClicked`, this merge leaves out `OAuthSignIn` and carries no sign-in
            // type.
            SignInClicks = Observable.Merge(SignIn, SocialSignIn, SocialSignInGoogle);

            // The tracking call's task is not awaited. Clearing the credentials and pushing null
            // into `oauthCodes` both happen synchronously, before the command completes.
            CancelSignIn = ReactiveCommand.CreateFromTask(() =>
            {
                tracking.SendAddInClickSignInCancelAsync();

                addInApplication.SetUserCredentials(null);
                oauthCodes.OnNext(null);
                return Task.CompletedTask;
            });

            // The null can-execute means it is always enabled, and its results are delivered on
            // the dispatcher.
            JoinElveraBusinessOpenInBrowser = ReactiveCommand.CreateFromTask(
                () =>
                {
                    platformService.OpenUrlInBrowser(endpointsApi.ElveraForBusinessUrl);
                    return Task.CompletedTask;
                },
                null,
                dispatcherScheduler);

            // The property pattern is false for a null status, so `LoggingIn` is true only while a
            // non-null status reports `IsRequesting`.
            loggingIn = currentSessionStatus
                .Select(x => x is { IsRequesting: true })
                .ToProperty(this, x => x.LoggingIn, scheduler: null);

            // `CombineLatest` produces nothing until both subjects have emitted, so the flag keeps
            // its default of false until then. It turns true only for the pair (SocialSigninError,
            // "UPGRADE_BROWSER").
            isIE11UpgradeError = this.signInStatusSubject
                .CombineLatest(
                    this.socialSigninErrorsSubject.Publish().RefCount(),
                    (signIn, socialSignin) => signIn == SignInStatus.SocialSigninError && socialSignin?.Item1 == "UPGRADE_BROWSER")
                .ToProperty(this, x => x.IsIE11UpgradeError, scheduler: null);

            // Starting with a null status lets the session side of `LastLoginError` have a value
            // right away; `ParseCurrentSessionStatus` therefore has to accept null.
            var errorsOnCurrentSessionStatus = currentSessionStatus
                    .StartWith((SessionStatus<AuthSessionStatus>?)null)
                    .Select(this.ParseCurrentSessionStatus);

            // Only the three input-validation outcomes map to messages, and every other status
            // maps to null, so session or social errors can show through.
            var lastClickErrors = this.signInStatusSubject.Select(signIn =>
            {
                if (signIn == SignInStatus.EmptyLogin)
                {
                    return Resources.LogInStatus_EmptyEmail;
                }

                if (signIn == SignInStatus.InvalidEmail)
                {
                    return Resources.LogInStatus_InvalidEmail;
                }

                if (signIn == SignInStatus.EmptyPassword)
                {
                    return Resources.LogInStatus_EmptyPassword;
                }

                return null;
            });

            var errorSocialSignin = this.socialSigninErrorsSubject
                .Publish().RefCount()
                .Select(t => ParseSocialSigninError(t?.Item1));

            // Priority is validation message, then social error, then session error, because each
            // null falls through `??`. Example: signIn null, socialSignin "A", sess "B" gives "A".
            // All three streams must have emitted before any value appears.
            lastLoginError = errorsOnCurrentSessionStatus.CombineLatest(lastClickErrors, errorSocialSignin,
                (sess, signIn, socialSignin) => signIn ?? socialSignin ?? sess)
                .ToProperty(this, x => x.LastLoginError);

            // True only for an Active session whose auth status error asks for proxy
            // authentication; a null error, or any other session shape, gives false.
            isAuthProxyAuthenticationError = currentSessionStatus
                .Select(x => x is SessionStatus<AuthSessionStatus>.Active active && (ErrorOf(active.Item.AuthStatus.Item)?.IsAuthProxyAuthenticationRequired ?? false))
                .ToProperty(this, x => x.IsAuthProxyAuthenticationError);

            // Starts true and stays true while the session status is null, meaning no account data
            // has arrived yet.
            noAccountData = currentSessionStatus
                .Select(x => x == null)
                .ToProperty(this, x => x.NoAccountData, initialValue: true);

            // A Requesting status that carries a non-null item is treated as a web error during
            // connection.
            webErrorOnConnecting = currentSessionStatus
                .Select(
                    x => x is SessionStatus<AuthSessionStatus>.Requesting requesting && requesting.Item != null)
                .ToProperty(this, x => x.WebErrorOnConnecting);

            // Both update flags require a downloaded local path, and they differ only in
            // `HasCheckedForSilentUpdate`, so at most one of `CanCheckForSilentUpdate` and
            // `CanInstallUpdate` is ever true.
            canCheckForSilentUpdate = userSettings.WhenAnyValue(x => x.UpdateInfo)
                .Select(
                    x =>
                        x != null
                        && x.LocalUpdatePath != null
                        && !x.HasCheckedForSilentUpdate
                 )
                .ToProperty(this, x => x.CanCheckForSilentUpdate);

            canInstallUpdate = userSettings.WhenAnyValue(x => x.UpdateInfo)
                .Select(
                    x =>
                        x != null
                        && x.LocalUpdatePath != null
                        && x.HasCheckedForSilentUpdate
                 )
                .ToProperty(this, x => x.CanInstallUpdate);

            // Manual checking is offered only when none of the five update states is set. For
            // example, `AlreadyUpToDate` alone is enough to disable it.
            canCheckForUpdate = this.WhenAny(
                    x => x.CanInstallUpdate,
                    x => x.DownloadingUpdates,
                    x => x.InstallingUpdates,
                    x => x.InstalledUpdates,
                    x => x.AlreadyUpToDate,
                    (canInstall, downloading, installing, installed, isUpToDate) =>
                        !canInstall.Value
                        && !downloading.Value
                        && !installing.Value
                        && !installed.Value
                        && !isUpToDate.Value)
                .ToProperty(this, x => x.CanCheckForUpdate);

            // Fires once both the silent-check flag and `HasCheckedForUpdates` are true, waits two
            // seconds, then starts a silent update on the dispatcher. `StartUpdate` is assigned
            // further down this constructor and is only read inside the delayed handler.
            disposable.Add(this.WhenAny(
                        x => x.CanCheckForSilentUpdate,
                        x => x.HasCheckedForUpdates,
                        (canCheckForSilent, hasCheckedForUpdates) =>
                            canCheckForSilent.Value && hasCheckedForUpdates.Value
                    )
                    .Where(x => x)
                    .Do(_ =>
                            log.Info("checking for silent update...")
                    )
                    .Delay(TimeSpan.FromSeconds(2))
                    .Do(_ =>
                            log.Info("checking for silent update...")
                    )
                    .ObserveOn(dispatcherScheduler)
                    .Subscribe(_ =>
                        {
                            // `Execute` returns a cold observable, so nothing runs until this
                            // `Subscribe` call.
                            this.StartUpdate.Execute("silent").Subscribe();
                            log.Info("silent update done");
                        }));

            // Missing update info counts as a non-strict update.
            isStrictUpdate = userSettings.WhenAnyValue(x => x.UpdateInfo)
                .Select(x => x?.IsStrictSeverity ?? false)
                .ToProperty(this, x => x.IsStrictUpdate);

            canDownloadUpdate = userSettings.WhenAnyValue(x => x.UpdateInfo)
                .Select(x => x?.UpdateUrl != null)
                .ToProperty(this, x => x.CanDownloadUpdate);

            // The selector's 0 carries no meaning; it only signals that `Username` or `Password`
            // changed. `WhenAnyValue` also emits the current pair at subscription, so the handler
            // runs once right away.
            var linkStatusesUpdate = this.WhenAnyValue(
                             x => x.Username,
                             y => y.Password,
                             (x, y) => 0)
                .Subscribe(
                    this.LinkStatusesUpdateCommand);


            // Enabled when there is something to install or to check silently, and no install is
            // running or finished. Example: `CanInstallUpdate` true, `InstallingUpdates` false,
            // `InstalledUpdates` false gives enabled. `StartWith` sets the initial state from the
            // current values before the dispatcher delivers any change.
            StartUpdate = ReactiveCommand.CreateFromTask<object>(
                this.StartUpdateCommand,
                this.WhenAny(
                        x => x.CanInstallUpdate,
                        x => x.InstallingUpdates,
                        x => x.InstalledUpdates,
                        x => x.CanCheckForSilentUpdate,
                        (canInstall, installing, installed, canCheckForUpdate) =>
                            (canInstall.Value || canCheckForUpdate.Value)
                            && !installing.Value
                            && !installed.Value)
                    .StartWith(CanInstallUpdate || CanCheckForSilentUpdate)
                    .ObserveOn(dispatcherScheduler),
                dispatcherScheduler);

            // Opens the same proxy window as `ShowElveraProxySettingsWindow`; the only difference
            // is that this command has no output scheduler.
            ShowProxySettings = ReactiveCommand.CreateFromTask(() =>
            {
                proxySettingsWindow.ShowAndActivate(null, true);

                return Task.CompletedTask;
            });

            ShowElveraProxySettingsWindow = ReactiveCommand.CreateFromTask(() =>
            {
                proxySettingsWindow.ShowAndActivate(null, true);

                return Task.CompletedTask;
            }, null, dispatcherScheduler);

            // Proxy edits reach `userSettings` only when this command runs; typing in the fields
            // alone persists nothing, and each run replaces the stored credentials object.
            SaveElveraProxyCredentials = ReactiveCommand.CreateFromTask(() =>
            {
                this.userSettings.UserProxySettingsCredentials = new UserProxySettingsCredentials { Username = ProxyCredentialsUsername, Password = ProxyCredentialsPassword, Domain = ProxyCredentialsDomain };
                this.userSettings.UseUserProxySettingsCredentials = IsUsingProxyCredentials;

                return Task.CompletedTask;
            });

            // Status updates follow username, domain and the use-credentials flag, but not the
            // password.
            disposable.Add(this.WhenAnyValue(
                x => x.ProxyCredentialsUsername,
                x => x.ProxyCredentialsDomain,
                x => x.IsUsingProxyCredentials,
                (a, b, c) => 0
                ).ObserveOn(dispatcherScheduler)
                .Subscribe(this.LinkProxyCredentialsStatusesUpdateCommand));

            OpenRegisterUrl = ReactiveCommand.CreateFromTask(() =>
            {
                platformService.OpenUrlInBrowser(endpointsApi.Register);
                return Task.CompletedTask;

            });

            OpenForgetPasswordUrl = ReactiveCommand.CreateFromTask(() =>
            {
                platformService.OpenUrlInBrowser(endpointsApi.ForgotMyPassword);
                return Task.CompletedTask;

            });

            // Starts as null, meaning logged out; the properties below that are based on the
            // profile derive from it or from the same stream.
            loggedInProfile = this.addInApplication.UserProfile
                .ToProperty(this, x => x.LoggedInProfile, initialValue: null);

            userFeatures = this.addInApplication.UserProfile.Select(up => up?.UserFeatures)
                .ToProperty(this, x => x.UserFeatures);

            userNameProfile = this.addInApplication.UserProfile.Select(up => up?.Username)
                .ToProperty(this, x => x.UserNameProfile);

            this.isLoggedIn = this.addInApplication.UserProfile.Select(x => x != null)
                .ToProperty(this, x => x.IsLoggedIn);

            // The proxy entry on the About window is shown only when the user is logged out and
            // logs are disabled.
            showProxySettingsOnAboutWindow = this.WhenAny(
                x => x.IsLoggedIn,
                x => x.IsUserLogsEnabled,
                (isLoggedIn, logsEnabled) => !isLoggedIn.Value && !logsEnabled.Value)
                .ToProperty(this, x => x.ShowProxySettingsOnAboutWindow);

            // Null profiles are filtered out, so after logout the last known value stays, and
            // before any profile the persisted value is used. Example: no active subscription and
            // `IsFreemium` true gives true.
            this.isLastUserFreemium = this.WhenAnyValue(x => x.LoggedInProfile)
                .Where(x => x?.UserProfileData != null)
                .Select(x => !x.UserProfileData.HasActiveSubscription && x.UserProfileData.IsFreemium)
                .DistinctUntilChanged()
                .ToProperty(this, x => x.IsLastUserFreemium, initialValue: this.userSettings.IsLastUserFreemium);

            // A positive `InstitutionId` marks a business user. No initial value is given, so this
            // stays false until a profile with data arrives.
            this.isLastUserBusiness = this.WhenAnyValue(x => x.LoggedInProfile)
                .Where(x => x?.UserProfileData != null)
                .Select(x => x.UserProfileData.InstitutionId > 0)
                .ToProperty(this, x => x.IsLastUserBusiness);

            // Like the freemium flag, this keeps the last user's value through logout and starts
            // from the stored setting.
            this.isLastUserMutedAlertsEnabled = this.WhenAnyValue(x => x.LoggedInProfile)
                .Where(x => x?.UserFeatures != null)
                .Select(x => x.UserFeatures.IsMutedAlertsEnabled)
                .DistinctUntilChanged()
                .ToProperty(this, x => x.IsLastUserMutedAlertsEnabled, initialValue: this.userSettings.IsLastUserMutedAlertsEnabled);

            // Comes from the contextual features stream rather than the profile;
            // `DistinctUntilChanged` raises a change only when the flag actually flips.
            this.isLastUserToneDetectorEnabled = featuresProvider.ContextualFeatures.Select(it => it.IsToneDetector)
                .DistinctUntilChanged()
                .ToProperty(this, x => x.IsLastUserToneDetectorEnabled, initialValue: this.userSettings.IsLastUserToneDetectorEnabled);

            this.lastUserVoxState = this.userSettings.WhenAnyValue(x => x.LastUserVoxState)
                .DistinctUntilChanged()
                .ToProperty(this, x => x.LastUserVoxState, initialValue: this.userSettings.LastUserVoxState);

            // Missing profile or profile data counts as no subscription.
            this.hasActiveSubscription =
                this.WhenAnyValue(x => x.LoggedInProfile)
                    .Select(x => x?.UserProfileData?.HasActiveSubscription ?? false)
                    .ToProperty(this, x => x.HasActiveSubscription);

            // Requires a profile. Missing profile data is treated as no freebie group, so a
            // logged-in user without data counts as not a freebie.
            this.isLoggedInAndNotFreebie =
                this.WhenAnyValue(x => x.LoggedInProfile)
                    .Select(x => x != null && !(x?.UserProfileData?.HasFreebieGroup ?? false))
                    .ToProperty(this, x => x.IsLoggedInAndNotFreebie);

            // Both upgrade-page commands are enabled only while a profile is present.
            NavigateToUpgradePageSettingsWindow = ReactiveCommand.CreateFromTask<object?>(
                this.NavigateToUpgradePageSettingsWindowHandler,
                this.WhenAnyValue(x => x.LoggedInProfile).Select(x => x != null).ObserveOn(dispatcherScheduler), null);

            NavigateToUpgradePageGoalsWindow = ReactiveCommand.CreateFromTask<object?>(
                this.NavigateToUpgradePageGoalsWindowHandler,
                this.WhenAnyValue(x => x.LoggedInProfile).Select(x => x != null).ObserveOn(dispatcherScheduler), null);

            // Checking is blocked while an update is installing, installed or awaited, and also
            // until user features have loaded. `StartWith` supplies the initial state from the
            // current values.
            CheckForUpdates = ReactiveCommand.CreateFromTask<object?>(
                this.CheckForUpdatesHandler,
                this.WhenAny(
                        y => y.InstalledUpdates,
                        z => z.InstallingUpdates,
                        waiting => waiting.IsWaitingForUpdate,
                        uf => uf.UserFeatures,
                        (y, z, waiting, uf) =>
                            !y.Value && !z.Value && !waiting.Value && uf.Value != null)
                    .StartWith(!InstalledUpdates && !InstallingUpdates && !IsWaitingForUpdate && this.UserFeatures != null)
                    .ObserveOn(dispatcherScheduler),
                dispatcherScheduler);

            // Runs when both the profile and features are present; after the `Where`, the `Select`
            // always yields true, so the handler receives only true.
            disposable.Add(
                this.WhenAnyValue<SettingsViewModel, IUserProfile, IUserFeatures>(
                    x => x.LoggedInProfile,
                    x => x.UserFeatures)
                    .Where(x => x.Item1 != null && x.Item2 != null)
                    .Select(x => x.Item1 != null)
                    .ObserveOn(dispatcherScheduler)
                    .Subscribe(this.SilentCheckForUpdatesCommand));

            DownloadUpdate = ReactiveCommand.CreateFromTask<object?>(
                this.DownloadUpdateCommand,
                this.WhenAny(
                    x => x.InstallingUpdates,
                    x => x.InstalledUpdates,
                    (x, y) => !x.Value && !y.Value)
                    .ObserveOn(dispatcherScheduler),
                null);

            // Logout is enabled while a profile exists, starting from the profile present at
            // construction.
            LogOut = ReactiveCommand.CreateFromTask<object?>
            (
                this.LogOutHandler,
                this.WhenAny(x => x.LoggedInProfile, y => y.Value != null)
                    .StartWith(this.LoggedInProfile != null)
                    .ObserveOn(dispatcherScheduler),
                null);

            // The three profile buttons differ only in the redirect parameter handed to the shared
            // helper.
            OpenAccountUrl = CreateGoToProfileButton(
                EditorRedirectParams.ProfileAccount,
                dispatcherScheduler,
                platformService, endpointsApi);

            OpenDialectUrl = CreateGoToProfileButton(
                EditorRedirectParams.ProfileDialect,
                dispatcherScheduler,
                platformService, endpointsApi);

            OpenPersonalDictionaryUrl = CreateGoToProfileButton(
                EditorRedirectParams.ProfileDictionary,
                dispatcherScheduler,
                platformService, endpointsApi);

            // Enabled for paid users outside a freebie group, and for freemium users without a
            // subscription. Example: active subscription and freebie group gives false. The
            // initial value only checks that a profile exists, until the first profile change
            // arrives.
            OpenSubscriptionUrl = ReactiveCommand.CreateFromTask<object?>(
                this.OpenSubscriptionUrlCommand,
                this.WhenAny(x => x.LoggedInProfile, y => y.Value)
                 .Select(x => x?.UserProfileData != null
                    && ((x.UserProfileData.HasActiveSubscription && !x.UserProfileData.HasFreebieGroup)
                        || (!x.UserProfileData.HasActiveSubscription && x.UserProfileData.IsFreemium)))
                 .StartWith(this.LoggedInProfile != null)
                    .ObserveOn(dispatcherScheduler));

            // The sidebar sign-in reuses the OAuth browser handler, has no can-execute condition
            // and delivers its results on the dispatcher.
            SignInFromSidebarClick = ReactiveCommand.CreateFromTask(
                this.OAuthSignInOpenBrowserHandler,
                null,
                dispatcherScheduler);

            OpenSupportUrl = ReactiveCommand.CreateFromTask<object?>(
                (_) =>
                {
                    platformService.OpenUrlInBrowser(endpointsApi.HelpCenter);
                    return Task.CompletedTask;
                });

            OpenFaqUrl = ReactiveCommand.CreateFromTask<object?>(
                (_) =>
                {
                    // If opening the FAQ link throws, the help-support link is tried instead; an
                    // exception from that fallback leaves the command and reaches its
                    // `ThrownExceptions`.
                    try
                    {
                        platformService.OpenUrlInBrowser(endpointsApi.Faq);
                    }
                    catch
                    {
                        platformService.OpenUrlInBrowser(endpointsApi.HelpSupport);
                    }

                    return Task.CompletedTask;
                });

            OpenSupportUrlUpgradeIE11 = ReactiveCommand.CreateFromTask(
                () =>
                {
                    platformService.OpenUrlInBrowser(endpointsApi.Browsers);
                    return Task.CompletedTask;
                });

            // The checkbox can be changed only when no enrollment token is present in the system
            // add-in policies.
            IsForceOAuthCheckboxEnabled = userSettings.SystemOfficeAddinPolicies.ElveraEnrollmentToken.IsNone;

            isForceOAuthEnabled = userSettings.ForceOAuth;

            isUserLogsEnabled = this.appSettings.EnableLogs;

            SendEnvironmentInfo = ReactiveCommand.CreateFromTask(() =>
            {
                // Hands the logs directory path to the browser-opening service so the user can
                // reach the log files.
                platformService.OpenUrlInBrowser(logExtractor.GetLogsDirectoryPath());
                return Task.CompletedTask;
            });

            OpenTermsOfServiceUrl = ReactiveCommand.CreateFromTask(() =>
            {
                platformService.OpenUrlInBrowser(endpointsApi.TermsOfServices);
                return Task.CompletedTask;
            });

            // A non-empty TDI value makes `DisableAutoFeatures` start as true before any profile
            // arrives.
            var tdiSet = !string.IsNullOrEmpty(this.userSettings.TDI);

            // Non-null profiles are mapped through the freemium/freebie check. The stream is not
            // shared, so each of the four consumers below subscribes separately and runs the check
            // for every profile.
            var isBusinessOrFreebiesObservable =
            addInApplication.UserProfile.Where(up => up != null)
                .Select(this.CheckIfUserIsFreemiumOrNotAFreebie);

            this.disableAutoFeatures = isBusinessOrFreebiesObservable.ToProperty(this, x => x.DisableAutoFeatures,
                tdiSet,
                scheduler: null);

            this.enableElveraByDefaultExplanation = isBusinessOrFreebiesObservable
                .Select(this.GetExplanationForElveraByDefault)
                .ToProperty(this, x => x.EnableElveraByDefaultExplanation);

            // When the flag is true, background checking gets the enterprise-disabled text instead
            // of its normal description.
            this.allowBackgroundCheckingExplanation = isBusinessOrFreebiesObservable
                .Select(daf => daf
                        ? Resources.SettingsWindow_Other_EnterpriseOption_Disabled
                        : Resources.SettingsWindow_AllowBackgroundChecking)
                .ToProperty(this, x => x.AllowBackgroundCheckingExplanation);

            // The effective value is the stored host-specific setting AND NOT the business/freebie
            // flag. Example: setting true and flag true gives false. Since `CombineLatest` needs a
            // non-null profile first, the value stays false until one arrives.
            enableElveraByDefault = this.userSettings.GetHostSpecific(applicationType)
                .WhenAnyValue(x => x.EnableElveraByDefault)
                .CombineLatest(isBusinessOrFreebiesObservable, (setting, enterprise) => setting && !enterprise)
                .ObserveOn(dispatcherScheduler)
                .ToProperty(this, x => x.EnableElveraByDefault);

            // Same rule as `EnableElveraByDefault`, applied to the host's background-checking
            // setting.
            allowBackgroundChecking = this.userSettings.GetHostSpecific(applicationType)
                .WhenAnyValue(x => x.AllowBackgroundChecking)
                .CombineLatest(isBusinessOrFreebiesObservable, (setting, enterprise) => setting && !enterprise)
                .ObserveOn(dispatcherScheduler)
                .ToProperty(this, x => x.AllowBackgroundChecking);

            IsOutlook2013OrLater = hostApplication.IsOutlook2013OrLater();

            // The year comes from the local clock when the view model is built.
            AboutWindowCopyright = string.Format(Elvera.AddIn.UI.Resources.Properties.Resources.AboutWindow_Copyright, DateTime.Now.Year);

            // The SSO lookup runs only on subscription, on the task pool. `StartWith(None)` gives
            // both enterprise properties an empty string at once, and `Publish().RefCount()` makes
            // the two properties share one request while either one is subscribed.
            var observableSsoInfo = Observable.FromAsync(() => authApiClient.FlatGetSsoInfo(userSettings.UserAccountTokenCredentials?.TDIToken))
                .Select(x => LanguageExt.FSharp.fs(x))
                .StartWith(Option<AuthEDC>.None)
                .SubscribeOn(TaskPoolScheduler.Default)
                .Publish()
                .RefCount();

            // `deferSubscription: true` delays the SSO request until the property is first read. A
            // missing SSO result or institution name yields an empty string.
            enterpriseManagedBy = observableSsoInfo
                .Select(ssoInfo => ssoInfo.Match(x => LanguageExt.FSharp.fs(x.InstitutionName).IfNone(string.Empty), () => string.Empty))
                .ToProperty(this, x => x.EnterpriseManagedBy, deferSubscription: true);

            // Uses the same shared SSO result; a missing SSO URL yields an empty string.
            enterpriseManagedSsoId = observableSsoInfo
                .Select(ssoInfo => ssoInfo.Match(x => LanguageExt.FSharp.fs(x.SsoUrl).IfNone(string.Empty), () => string.Empty))
                .ToProperty(this, x => x.EnterpriseManagedSsoId, deferSubscription: true);

            // The child view model works on the host-specific app settings for this host.
            this.MultipleDisplaysSettingsViewModel = new MultipleDisplaysSettingsViewModel(
                userSettings.GetHostSpecificAppSettings(applicationType),
                hostApplication.ApplicationName,
                this.diagnosticHelper,
                this.tracking);
        }
    }
}
