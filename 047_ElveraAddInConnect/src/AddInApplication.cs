/*
 * Runs the add-in at host level: it holds the user's sign-in session, the user's profile and one
 * child instance per Office window, keyed by window Id. Credentials pushed through a subject
 * become a new spellchecking API. Session status and the user profile are derived from that API,
 * and several subscriptions persist profile data to user settings or reset credentials on logout.
 * Host document and ribbon events create, activate, deactivate and shut down child instances, each
 * under one shared lock. Subscriptions are gathered into composite disposables, which Shutdown
 * releases once.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading.Tasks;
using Elvera.AddIn.Interfaces;
using Elvera.AddIn.Interfaces.Diagnostics;
using Elvera.AddIn.Interfaces.Office;
using Elvera.AddIn.Interfaces.Settings;
using Elvera.AddIn.Utils;
using Elvera.Utils.CollectionUpdateTracking;
using Elvera.Api.Data;
using Elvera.AddIn.Connect.ActiveX;
using Elvera.AddIn.Connect.Integration;
using Elvera.AddIn.Connect.OfficeWindow;
using Elvera.AddIn.Model;
using Elvera.AddIn.Model.DocumentStorage;
using Elvera.AddIn.Settings;
using Elvera.Api;
using Elvera.Api.Interfaces;
using Elvera.Auth.Data;
using Elvera.Auth.Interfaces;
using Elvera.Batteries;
using Elvera.Http;
using Elvera.Logging;
using Elvera.Tracking;
using Elvera.Tracking.Gnar;
using Microsoft.FSharp.Control;
using NetOffice;
using NetOffice.Exceptions;
using NetOffice.OfficeApi;
using NetOffice.OfficeApi.Enums;
using NetOffice.OutlookApi;
using NetOffice.OutlookApi.Enums;
using NetOffice.WordApi;
using ReactiveUI;
using LanguageExt;
using static LanguageExt.Prelude;
using Unit = System.Reactive.Unit;

namespace Elvera.AddIn.Connect
{
    /// <summary>
    /// All per-window work goes through the children map; everything session-related is derived
    /// from the credential subject, so the constructor must set up the fields before any observable
    /// pipeline is built.
    /// </summary>
    public class AddInApplication : IAddInApplication
    {
        private readonly ILoggerEx log;

        /// <summary>
        /// Read once in SendTracking, where the larger of its two DPI axes is reported.
        /// </summary>
        private readonly IDesktopDPIProvider desktopDpiProvider;
        private readonly IAddInChildInstanceFactory addInChildInstanceFactory;
        private readonly IHostApplicationEvents hostApplicationEvents;
        private readonly IScheduler dispatcherScheduler;
        private readonly IMainThreadDispatcher dispatcher;
        private readonly CompositeDisposable compositeDisposable;
        /// <summary>
        /// Keyed by IOfficeWindow.Id. A value of None marks a window whose child could not be
        /// created; ClearUnusableChildInstances removes such entries, and GetOrCreateChildForWindow
        /// replaces them with a new attempt.
        /// </summary>
        private readonly ConcurrentDictionary<int, Option<IAddInChildInstance>> children;
        /// <summary>
        /// Holds each child's disposables: the factory teardown, the task pane visibility
        /// subscription and the ribbon invalidation subscription. Disposing the entry in
        /// ShutdownChild is what destroys the child through the factory.
        /// </summary>
        private readonly ConcurrentDictionary<IAddInChildInstance, CompositeDisposable> childrenSubscriptions;
        /// <summary>
        /// Lock shared by the open, close, activate and deactivate handlers, so that reading and
        /// changing the children map for document events runs one handler at a time.
        /// </summary>
        private readonly object documentInteractionSync;
        /// <summary>
        /// Guards only the check-and-set of shuttingDown, so concurrent Shutdown calls let exactly
        /// one caller proceed.
        /// </summary>
        private readonly object shutdownSync;

        /// <summary>
        /// Volatile because GetRibbonViewModel reads it from ribbon callbacks without taking
        /// shutdownSync.
        /// </summary>
        private volatile bool shuttingDown = false;

        /// <summary>
        /// Each value pushed here replaces the current spellchecking API, and with it the session
        /// status and user profile derived from it.
        /// </summary>
        private readonly Subject<AccountCredentialsTuple> userTokenAndCredentialsSubject;
        private readonly IListenRibbonPropertyChanged listenRibbonPropertyChanged;
        private readonly TrackingClient tracking;
        private readonly IDiagnosticHelper diagnosticHelper;
        private readonly IOfficeWindowFactory officeWindowFactory;
        private readonly IDialogService dialogService;
        /// <summary>
        /// Started in SendTracking and disposed during Shutdown.
        /// </summary>
        private Task trackHostAppStabilityTask;

        public IOfficeApplicationInfo HostApplication { get { return hostApplicationEvents.Host.Value; } }

        /// <summary>
        /// These three properties are set only while GetOrCreateChildForWindow runs and are None at
        /// all other times. They let code running during child construction on the same thread read
        /// the pending document, window and tracking client.
        /// </summary>
        public Option<Document> RecentDocument { get; private set; }
        public Option<IOfficeWindow> RecentOfficeWindow { get; private set; }
        public Option<IDocumentSpecificTrackingClient> RecentDocumentTracking { get; private set; }

        /// <summary>
        ///   Current session status without metadata considerations, used in session monitoring policy
        ///   in a specific <see cref="IOfficeWindow"/>.
        /// </summary>
        public IObservableProperty<SessionStatus<AuthSessionStatus>> CurrentSessionStatus { get; }

        public IUserSettings UserSettings { get; }

        public IObservableProperty<IUserProfile> UserProfile { get; }

        /// <summary>
        ///   API interface for spellchecking operations: checking, ignoring.
        /// </summary>
        public IObservableProperty<ISpellcheckingApi> SpellcheckingApi { get; }

        /// <summary>
        /// ForceOAuth in user settings wins; otherwise the browser version decides. For example, a
        /// version of 11 or higher gives WithRedirect, and a version of 10 gives OAuth.
        /// </summary>
        public UnifiedSigninTypes UnifiedSigninType
        {
            get
            {
                UnifiedSigninTypes result = UnifiedSigninTypes.WithRedirect;

                if (UserSettings.ForceOAuth)
                {
                    result = UnifiedSigninTypes.OAuth;
                    log.Debug($@"Force OAuth from user settings. {nameof(UnifiedSigninType)} = {result}");
                    return result;
                }

                // Read again each time the property is read, because the getter stores nothing;
                // the result is also logged on each read.
                int browserVersion = BrowserUtils.GetBrowserVersion();
                result = browserVersion >= 11
                    ? UnifiedSigninTypes.WithRedirect
                    : UnifiedSigninTypes.OAuth;

                log.Debug($@"IE Version is {browserVersion}; {nameof(UnifiedSigninType)} = {result}");
                return result;
            }
        }

        /// <summary>
        ///   The add-in for the host it runs in: the user's session (signed in from the saved credentials
        ///   and again whenever they change), the user's profile, and a child instance per document,
        ///   created when a document opens or checking is switched on and shut down when it closes.
        /// </summary>
        public AddInApplication(
            ILoggerEx log,
            IDesktopDPIProvider desktopDpiProvider,
            IAddInChildInstanceFactory addInChildInstanceFactory,
            IHostApplicationEvents hostApplicationEvents,
            [Ninject.Named("dispatcherScheduler")] IScheduler dispatcherScheduler,
            IMainThreadDispatcher dispatcher,
            IListenRibbonPropertyChanged listenRibbonPropertyChanged,
            TrackingClient tracking,
            IDiagnosticHelper diagnosticHelper,
            IOfficeWindowFactory officeWindowFactory,
            IDialogService dialogService,
            IUserSettings userSettings,
            IDocumentStorage<DocumentTrackingSessionStorage> documentTrackingStorage,
            ContainerIdOption containerId,
            IApplicationConfigurationProvider appConfiguration,
            ISpellcheckingApiFactory spellcheckingApiFactory,
            IAddInVersionProvider addInVersionProvider)
        {
            this.log = log;
            this.desktopDpiProvider = desktopDpiProvider;
            this.addInChildInstanceFactory = addInChildInstanceFactory;
            this.hostApplicationEvents = hostApplicationEvents;
            this.dispatcherScheduler = dispatcherScheduler;
            this.dispatcher = dispatcher;
            this.listenRibbonPropertyChanged = listenRibbonPropertyChanged;
            this.tracking = tracking;
            this.diagnosticHelper = diagnosticHelper;
            this.officeWindowFactory = officeWindowFactory;
            this.dialogService = dialogService;
            UserSettings = userSettings;

            // Created before the pipelines below, because ObserveSpellcheckingApi starts from
            // userTokenAndCredentialsSubject and later handlers read the children maps.
            children = new ConcurrentDictionary<int, Option<IAddInChildInstance>>();
            childrenSubscriptions = new ConcurrentDictionary<IAddInChildInstance, CompositeDisposable>();
            documentInteractionSync = new object();
            shutdownSync = new object();
            userTokenAndCredentialsSubject = new Subject<AccountCredentialsTuple>();

            // The order matters: the profile and the session status both derive from
            // SpellcheckingApi, so SpellcheckingApi must exist first. The StartWith inside
            // ObserveSpellcheckingApi means the saved credentials produce a first API at once.
            SpellcheckingApi = ObserveSpellcheckingApi(userSettings, tracking, hostApplicationEvents, containerId,
                appConfiguration, spellcheckingApiFactory, addInVersionProvider);
            // The raw replayed observable is passed to the setup methods below, while UserProfile
            // wraps the same stream as a property with an initial null.
            var userProfile = ObserveUserProfile(SpellcheckingApi, tracking);
            UserProfile = userProfile.AsProperty(null);
            CurrentSessionStatus = ObserveCurrentSessionStatus(SpellcheckingApi);

            // Everything added here is released by Shutdown. This includes the properties and the
            // subject themselves, so after Shutdown no further credential changes reach the
            // pipelines.
            compositeDisposable = new CompositeDisposable
            {
                SubscribeToDocumentEvents(hostApplicationEvents, documentTrackingStorage, tracking, HostApplication),
                SetupShowingTourWindowOnFirstLogIn(userProfile, dispatcherScheduler, userSettings, tracking),
                SetupLastUserConfigurationSaving(userProfile, userSettings, dispatcherScheduler),
                SetupCredentialsResetOnUserLogOut(SpellcheckingApi, userSettings, tracking),
                SetupReloginForClaimedUser(SpellcheckingApi, userSettings),
                UserProfile.Subscribe(TrackPing),
                UserProfile,
                CurrentSessionStatus,
                SpellcheckingApi,
                userTokenAndCredentialsSubject
            };

            // Runs after the subscriptions exist and only logs the current host-specific settings.
            ApplicationReport(userSettings, hostApplicationEvents);
            SendTracking(diagnosticHelper, HostApplication, tracking, userSettings, hostApplicationEvents, containerId);
        }

        private void SendTracking(IDiagnosticHelper diagnostic, IOfficeApplicationInfo hostApplication,
            TrackingClient trackingClient,
            IUserSettings userSettings, IHostApplicationEvents hostEvents, ContainerIdOption containerId)
        {
            // Loading time is read before any reset below, so the tracked values come from the
            // original measurement.
            LoadingTimeInfo loadingTime = diagnostic.Monitoring.GetLoadingTimeInfo();

            // For Outlook 2013 or later only, the monitoring loading time is reset on a background
            // task. A failure there is logged and does not stop tracking.
            if (hostApplication.IsOutlook && hostApplication.IsOffice2013OrLater)
            {
                Task.Factory.StartNew(() =>
                {
                    Elvera.Batteries.Utils.Try(
                        () => { diagnosticHelper.Monitoring.ResetLoadingTime(); },
                        ex => { log.Debug($"ResetLoadingTime. Fail. {ex}"); });
                });
            }

            // Reports the larger DPI axis. For example, with X = 96 and Y = 120 the value sent is
            // 120.
            trackingClient.TrackHostAppLoaded(
                (int) Math.Max(desktopDpiProvider.DesktopDPI.X, desktopDpiProvider.DesktopDPI.Y),
                DiagnosticHelper.OSVersion,
                DiagnosticHelper.OsBitCapacity,
                DiagnosticHelper.DotNetVersion,
                DiagnosticHelper.DetailedOfficeInfo,
                userSettings,
                hostEvents.Host.Value,
                loadingTime,
                UnifiedSigninType,
                containerId);

            trackingClient.Metrics.UIInitializationMetrics.OnAddinInited(loadingTime);
            trackingClient.Metrics.OnConnectedComplete(loadingTime.OnConnectedCompleteDateTime);
            // Keeps the returned task so that Shutdown can dispose it later.
            trackHostAppStabilityTask = trackingClient.TrackHostAppStability();
        }

        /// <summary>
        /// Initialize subscriptions depending on DocumentEvents.
        /// </summary>
        private IDisposable SubscribeToDocumentEvents(IHostApplicationEvents hostEvents,
            IDocumentStorage<DocumentTrackingSessionStorage> documentTrackingStorage, TrackingClient trackingClient,
            IOfficeApplicationInfo hostApplication)
        {
            // reset instance when a document gets closed
            var docClosingSub = hostEvents.BeforeDocumentClosed
                .ObserveOn(ImmediateScheduler.Instance)
                .Select(document => TryExtensions.IfFail(officeWindowFactory.GetOfficeWindowForDocument(document),
                    e =>
                    {
                        // A failure to resolve the window is logged and mapped to null, and the
                        // following Where drops it. A failing lookup therefore skips the event
                        // instead of ending the subscription.
                        log.DebugException("GetOfficeWindowForDocument failed. ", e);
                        return null;
                    }))
                .Where(w => w.IsNotNull())
                .Select(officeWindow => (officeWindow: officeWindow, document: officeWindow.Document))
                .Do(pair => log.Debug("Document closing triggered."))
                .Subscribe(Elvera.Batteries.Parallel.LockedAction<(IOfficeWindow officeWindow, Document document)>(
                    documentInteractionSync,
                    pair =>
                    {
                        // Removing the child first lets ClearUnusableChildInstances sweep other
                        // dead entries. Only then is the window itself released by the factory, so
                        // no child is left pointing at a window that has already been shut down.
                        ShutdownChild(pair.officeWindow.Id);
                        ClearUnusableChildInstances();
                        officeWindowFactory.ShutdownWindowForDocument(pair.document);
                    }));


            // create the childinstance when the document is opened
            var windowOpenSub = hostEvents.DocumentOpened
                .ObserveOn(ImmediateScheduler.Instance)
                .Select(document => TryExtensions.IfFail(officeWindowFactory.GetOfficeWindowForDocument(document),
                    e =>
                    {
                        // Resolution happens synchronously on the event-raising thread. Only after
                        // it does the pipeline move to a new thread for the slower child creation.
                        log.DebugException("GetOfficeWindowForDocument failed. ", e);
                        return null;
                    }))
                .Where(w => w.IsNotNull())
                .Select(officeWindow => (officeWindow: officeWindow, document: officeWindow.Document))
                .ObserveOn(NewThreadScheduler.Default)
                .Do(pair => log.Debug("Document opening triggered."))
                .Subscribe(Elvera.Batteries.Parallel.LockedAction<(IOfficeWindow officeWindow, Document document)>(
                    documentInteractionSync,
                    pair =>
                    {
                        // The document is checked again on the worker thread, because it can close
                        // between the event and this point. An unusable document is ignored
                        // silently, with no dialog.
                        var document = pair.document;
                        if (document == null || !document.IsUsable(true))
                        {
                            log.Debug(
                                "Document is not usable or expired. Ignoring.");
                            return;
                        }

                        // When creation yields None, the user sees the activation failure dialog;
                        // an existing child is reused because EnsureChildInstance passes
                        // alwaysCreate false.
                        EnsureChildInstance(pair.officeWindow, pair.document, documentTrackingStorage,
                                trackingClient, hostApplication)
                            .ToEither(new Exception("Failed to create the ChildInstance."))
                            .IfLeft(ShowCheckingActivationFailureDialog);
                    }));

            // Activation from the ribbon: a null control context shows the "no document open"
            // message through EnsureNonNullContext. Otherwise the window is resolved, a child is
            // ensured, and checking is switched on.
            var activate = hostEvents.Activated
                .ObserveOn(ImmediateScheduler.Instance)
                .Select(control => control.Context)
                .Where(EnsureNonNullContext)
                .Select(ControlContext.Create)
                .Select(context => TryExtensions.IfFail(officeWindowFactory.GetOfficeWindowForRibbon(context), e =>
                {
                    log.DebugException("GetOfficeWindowForRibbon fail. ", e);
                    return null;
                }))
                .Where(w => w.IsNotNull())
                .ObserveOn(NewThreadScheduler.Default)
                .Do(a => { log.Debug("Activation triggered."); })
                .Subscribe(Elvera.Batteries.Parallel.LockedAction<IOfficeWindow>(documentInteractionSync,
                    officeWindow =>
                    {
                        // The document is read through the dispatcher fallback because this
                        // handler runs on a new thread, not the host's main thread.
                        var doc = dispatcher.WithMainThreadFallback(() => officeWindow.Document);
                        var maybeChildInstance = EnsureChildInstance(officeWindow, doc, documentTrackingStorage,
                            trackingClient, hostApplication);

                        maybeChildInstance = maybeChildInstance.Do(childInstance =>
                        {
                            log.Debug($"EnableChecking. OnActivate");
                            // Subscribe is needed to actually run the ReactiveUI command; Execute
                            // alone only builds the observable.
                            childInstance.RootViewModel.RibbonViewModel.EnableChecking.Execute(true).Subscribe();
                        });

                        maybeChildInstance.ToEither(new Exception("Failed to create the ChildInstance."))
                            .IfLeft(ShowCheckingActivationFailureDialog);
                    }));

            // Unlike activation, a null context here is dropped silently. Deactivation never
            // creates a child; it only finds an existing one.
            var deactivate = hostEvents.Deactivated
                .ObserveOn(ImmediateScheduler.Instance)
                .Select(control => control.Context)
                .Where(context => context.IsNotNull())
                .Select(ControlContext.Create)
                .Select(context => TryExtensions.IfFail(officeWindowFactory.GetOfficeWindowForRibbon(context), e =>
                {
                    log.DebugException("GetOfficeWindowForRibbon fail. ", e);
                    return null;
                }))
                .Where(w => w.IsNotNull())
                .ObserveOn(NewThreadScheduler.Default)
                .Do(a => { log.Debug("Deactivation triggered."); })
                .Subscribe(Elvera.Batteries.Parallel.LockedAction<IOfficeWindow>(documentInteractionSync,
                    officeWindow =>
                    {
                        // A missing child, or one whose creation failed, only logs an error; no
                        // dialog is shown on deactivation.
                        var maybeChildInstance = GetChildForWindow(officeWindow);
                        maybeChildInstance.ToEither(new Exception("ChildInstance for a window can not be found."))
                            .Do(child =>
                            {
                                log.Debug($"DisableChecking. OnDeactivate");
                                child.RootViewModel.RibbonViewModel.DisableChecking.Execute(true).Subscribe();
                            })
                            .IfLeft(e => { log.ErrorException("Failed to deactivate document checking", e); });

                    }));
            
            // The four document subscriptions are returned as one disposable, so the constructor's
            // composite can release them together.
            var disposable = new CompositeDisposable();
            disposable.Add(windowOpenSub);
            disposable.Add(docClosingSub);
            disposable.Add(activate);
            disposable.Add(deactivate);
            return disposable;
        }

        /// <summary>
        ///   Find or create a <see cref="IAddInChildInstance"/> for the provided parameters.
        /// </summary>
        /// <returns>The current (maybe new) instance.</returns>
        private Option<IAddInChildInstance> EnsureChildInstance(IOfficeWindow officeWindow,
            Document document,
            IDocumentStorage<DocumentTrackingSessionStorage> documentTrackingStorage,
            TrackingClient trackingClient, IOfficeApplicationInfo hostApplication)
        {
            // Steps run in a fixed order: tracking storage, then the tracking client, then metric
            // start, then the cleanup sweep, then get-or-create. The metrics calls bracket the
            // cleanup so its cost is measured separately.
            var docTrackingSessionStorage = GetTrackingSessionStorage(document, documentTrackingStorage,
                hostApplication);

            var childTracking = GetOrCreateChildTrackingForWindow(officeWindow, docTrackingSessionStorage,
                trackingClient);

            // Whether the user switched checking on for this host is passed to the open-document
            // metrics only; it does not decide whether a child is created.
            var isTurnedOn = UserSettings.GetHostSpecific(this).IsCheckingEnabledByUser;
            childTracking.Metrics.OpenDocumentMetrics.Start(officeWindow.IsOutlookInline, isTurnedOn);

            childTracking.Metrics.OpenDocumentMetrics.ClearChildInstances();
            ClearUnusableChildInstances();
            childTracking.Metrics.OpenDocumentMetrics.ClearChildInstancesEnd();

            // With alwaysCreate false, an existing child for this window is returned unchanged, so
            // repeated open or activate events for one window do not rebuild it.
            var maybeChildInstance = GetOrCreateChildForWindow(document, officeWindow, alwaysCreate: false,
                childTracking: childTracking);

            return maybeChildInstance;
        }

        private DocumentTrackingSessionStorage GetTrackingSessionStorage(Document document,
            IDocumentStorage<DocumentTrackingSessionStorage> documentTrackingStorage,
            IOfficeApplicationInfo hostApplication)
        {
            // Outlook gets a fresh storage each time. For Word, the storage is read from the
            // document, and the reads are routed through the main-thread dispatcher.
            return dispatcher.WithMainThreadFallback(() =>
                hostApplication.ApplicationType == OfficeApplicationType.Outlook
                    ? DocumentTrackingSessionStorage.Create()
                    : WordDocumentUtils.GetSafeDocumentTrackingSessionStorage(document, documentTrackingStorage,
                        dispatcher.WithMainThreadFallback));
        }

        private IObservableProperty<ISpellcheckingApi> ObserveSpellcheckingApi(
            IUserSettings userSettings,
            TrackingClient trackingClient,
            IHostApplicationEvents hostEvents,
            ContainerIdOption containerId,
            IApplicationConfigurationProvider appConfiguration,
            ISpellcheckingApiFactory spellcheckingApiFactory,
            IAddInVersionProvider addInVersionProvider)
        {
            // StartWith seeds the stream with the credentials saved in settings, so an API is
            // built at construction. Each later Set*Credentials call pushes a new tuple that
            // replaces it.
            return userTokenAndCredentialsSubject
                .StartWith(new AccountCredentialsTuple(
                    userSettings.UserAccountTokenCredentials,
                    userSettings.UserAccountCredentials,
                    null,
                    null
                    ))
                .Select(cred =>
                {
                    // A null tuple, or a tuple whose credential checks all fail, yields a null
                    // API. Downstream, this means signed out: the profile and the session status
                    // become null.
                    if (cred == null)
                    {
                        return null;
                    }

                    trackingClient.Metrics.CheckUserStart();

                    // Credential kinds are tried in a fixed order: token, login and password,
                    // Google, OAuth, then the migration kind. The first non-null item decides,
                    // even when its own fields are empty and it yields null.
                    if (EqualityComparer<UserAccountTokenCredentials>.Default.Equals(cred.Item1, null) == false)
                    {
                        var tokenCred = cred.Item1;
                        return string.IsNullOrEmpty(tokenCred.AuthToken)
                            ? null
                            : AuthSessionCredentials.NewAuthDetails(new AuthDetails(
                                username: tokenCred.Username,
                                authToken: tokenCred.AuthToken,
                                csrfToken: tokenCred.CSRFToken.FromString(),
                                tdiToken: tokenCred.TDIToken.FromString(),
                                policy: null));
                    }

                    if (EqualityComparer<UserAccountCredentials>.Default.Equals(cred.Item3, null) == false)
                    {
                        var loginPasswordCred = cred.Item3;
                        return string.IsNullOrEmpty(loginPasswordCred.Username) ||
                               string.IsNullOrEmpty(loginPasswordCred.Password)
                            ? null
                            : AuthSessionCredentials.NewAuthCredential(AuthCredentialType.NewAuthLoginPassword(
                                new AuthCredential(
                                    login: loginPasswordCred.Username,
                                    password: loginPasswordCred.Password,
                                    tdiToken: loginPasswordCred.TDIToken.FromString())));
                    }

                    if (EqualityComparer<UserAccountGoogleCredentials>.Default.Equals(cred.Item4, null) == false)
                    {
                        var authGoogleCred = cred.Item4;
                        return string.IsNullOrEmpty(authGoogleCred.AccessToken)
                            ? null
                            : AuthSessionCredentials.NewAuthCredential(AuthCredentialType.NewAuthGoogleDetails(
                                new AuthGoogleDetails(accessToken: authGoogleCred.AccessToken)));
                    }

                    if (EqualityComparer<UserAccountOAuthCredentials>.Default.Equals(cred.Item5, null) == false)
                    {
                        var oauthCred = cred.Item5;
                        return string.IsNullOrEmpty(oauthCred.Code) || string.IsNullOrEmpty(oauthCred.CodeVerifier)
                            ? null
                            : AuthSessionCredentials.NewAuthCredential(AuthCredentialType.NewOAuthDetails(
                                new OAuthDetails(
                                    code: oauthCred.Code,
                                    codeVerifier: oauthCred.CodeVerifier,
                                    tdiToken: oauthCred.TDIToken.FromString())));
                    }

                    // Last-resort migration case: only a username is carried over, with an empty
                    // password, and an empty username falls through to null.
                    if (EqualityComparer<UserAccountCredentialsMigration>.Default.Equals(cred.Item2, null) == false)
                    {
                        var oldCred = cred.Item2;
                        if (!string.IsNullOrEmpty(oldCred.Username))
                        {
                            log.Debug("Found user name '" + oldCred.Username +
                                      "' for deprecated MD5 password authentication");
                            return AuthSessionCredentials.NewAuthCredential(AuthCredentialType.NewAuthLoginPassword(
                                new AuthCredential(
                                    login: oldCred.Username,
                                    password: string.Empty,
                                    tdiToken: ((string) null).FromString())));
                        }                        
                    }

                    // Reached when every item of the tuple is null, for example after
                    // SetUserCredentials(null) on logout.
                    return null;
                })
                .Select(authSessCredentials =>
                {
                    // The null from the previous step passes through, so no API is created without
                    // credentials.
                    if (authSessCredentials == null)
                        return null;

                    // Any host other than Word is reported as "outlook".
                    string clientSubtype =
                        GetCapiClientSubtypeFromApplicationType(hostEvents.Host.Value.ApplicationType);

                    var edCredentials = new EdCredential(clientType: "office_plugin", clientSubtype: clientSubtype,
                        clientVersion: addInVersionProvider.AddInVersion.ToString());

                    // Retrieve saved experimental info that we can use in various places of API
                    // without additional retrieval from other user settings.
                    var experimentalSettings = userSettings.UserExperimentalSettings;
                    // Missing experimental settings become the Empty value; otherwise the saved
                    // user Id and groups are handed to the API, converted to an F# list.
                    var savedExperimentalSettings = experimentalSettings == null
                        ? SavedUserExperimentalSettings.Empty
                        : SavedUserExperimentalSettings.Create(
                            userId: experimentalSettings.UserId,
                            dapiUserData: new DapiUserData(
                                Microsoft.FSharp.Collections.ListModule.OfSeq(experimentalSettings.Groups)));

                    // A new API object is built for every credential value. AsProperty(null) below
                    // exposes the latest one, with null before the first value.
                    return spellcheckingApiFactory.CreateSpellcheckingApi(
                        edCredential: edCredentials,
                        authSessionCredentials: authSessCredentials,
                        savedUserExperimentalSettings: savedExperimentalSettings,
                        authApiConfig: appConfiguration.AuthApiConfig,
                        capiConfig: appConfiguration.CapiConfig,
                        dapiConfig: appConfiguration.DapiApiConfig,
                        doxConfig: appConfiguration.DoxApiConfig,
                        subConfig: appConfiguration.SubApiConfig,
                        containerId: containerId.AsString,
                        elveraEnrollmentToken: userSettings.SystemOfficeAddinPolicies.ElveraEnrollmentToken);
                })
                .AsProperty(null);
        }

        private IObservable<IUserProfile> ObserveUserProfile(
            IObservable<ISpellcheckingApi> spellcheckingApi,
            TrackingClient trackingClient
        )
        {
            // For each API, takes the first logged-in status and turns it into a profile, and
            // Switch drops the previous API's pending profile. Replay().RefCount() shares a single
            // subscription among the property and the setup methods, and lets subscribers that
            // join later see earlier profiles.
            return spellcheckingApi
                .Select(x =>
                {
                    if (x != null)
                    {
                        trackingClient.Metrics.CheckUserFinish().Measure();
                        // CheckUserFinish is measured when a non-null API arrives, pairing with
                        // the CheckUserStart call made when credentials were converted.
                        return User.FromAuthResult2(
                                x.AuthSession.SessionStatus
                                    .Where(s => s.IsActive)
                                    .Select(s => ((SessionStatus<AuthSessionStatus>.Active) s).Item)
                                    .Where(s => s.AuthStatus.Item.IsAuthLoggedIn)
                                    .Select(s => s.AuthStatus.Item as AuthStatusInternal<Tuple<AuthDetails,
                                        AuthUserData, DapiUserData,
                                        SubscriptionUserData>>.AuthLoggedIn)
                            )
                            .FirstAsync();
                    }

                    // A null API produces a null profile, which the setup subscribers filter out.
                    // UserProfile and TrackPing still receive it.
                    return Observable.Return<IUserProfile>(null);
                })
                .Switch()
                .Replay()
                .RefCount();
        }

        private IObservableProperty<SessionStatus<AuthSessionStatus>> ObserveCurrentSessionStatus(
            IObservable<ISpellcheckingApi> spellcheckingApi)
        {
            // Switch follows only the current API's session status, and a null API resets the
            // property to null.
            return spellcheckingApi
                .Select(x => x == null ? Observable.Return<SessionStatus<AuthSessionStatus>>(null) : x.AuthSession.SessionStatus)
                .Switch()
                .AsProperty(null);
        }

        private IDisposable SetupShowingTourWindowOnFirstLogIn(
            IObservable<IUserProfile> userProfile,
            IScheduler scheduler,
            IUserSettings userSettings,
            TrackingClient trackingClient)
        {
            // Runs on the dispatcher scheduler for each non-null profile: it logs the profile,
            // tracks the login and records the username in ShownTourWindowList.
            return userProfile
                .ObserveOn(scheduler)
                .Where(x => x.IsNotNull())
                .Subscribe(x =>
                {
                    log.Debug("New UserProfile:");
                    log.Debug("    UserId: " + x.UserProfileData?.UserId);
                    log.Debug($"    feature.IsPerformanceOptimization: {x.UserFeatures.IsPerformanceOptimization}");
                    log.Debug($"    feature.IsAutoLogin: {x.UserFeatures.IsAutoLogin}");
                    log.Debug($"    feature.Proofit: {x.UserFeatures.Proofit}");

                    trackingClient.TrackLoggedIn(x.UserProfileData?.UserId);

                    // The Contains check keeps each username in the list at most once. A null list
                    // is treated as empty, so the first login creates a list with one entry.
                    if (userSettings.ShownTourWindowList == null ||
                        !userSettings.ShownTourWindowList.Contains(x.Username))
                    {
                        List<string> shownTourWindowList =
                            (userSettings.ShownTourWindowList ?? new string[] { }).ToList();

                        shownTourWindowList.Add(x.Username);
                        userSettings.ShownTourWindowList = shownTourWindowList.ToArray();
                    }
                });
        }

        private IDisposable SetupLastUserConfigurationSaving(
            IObservable<IUserProfile> userProfile,
            IUserSettings userSettings,
            IScheduler scheduler)
        {
            // Each profile's data stream is followed, and Switch drops the previous profile's
            // stream. Every data update therefore rewrites the last-user settings, paired with
            // that profile's username and features.
            return userProfile
                .Where(x => x != null)
                .Select(x => x.UserProfileDataObservable.Select(y => System.Tuple.Create(x.Username, y, x.UserFeatures)))
                .Switch()
                .ObserveOn(scheduler)
                .Subscribe(x =>
                {
                    var username = x.Item1;
                    var profileData = x.Item2;
                    var features = x.Item3;
                    if (profileData != null)
                    {
                        // An active subscription clears the freemium flag, and a freemium profile
                        // without one sets it. Any other case leaves the saved value unchanged.
                        if (profileData.HasActiveSubscription)
                            userSettings.IsLastUserFreemium = false;
                        else if (profileData.IsFreemium)
                            userSettings.IsLastUserFreemium = true;
                    }

                    // Keeps the previously saved CSRF token when the profile data carries none or
                    // is null.
                    var csrfToken = profileData?.CsrfToken ??
                                    userSettings.UserAccountTokenCredentials?.CSRFToken;

                    // Save authorization data as a newer version of credentials (token based one)
                    userSettings.UserAccountTokenCredentials = UserAccountTokenCredentials.Create(
                        userName: username,
                        userId: profileData?.UserId,
                        authToken: profileData?.AuthToken,
                        csrfToken: csrfToken,
                        tdiToken: profileData?.TDIToken);

                    // Remove older auth method
                    userSettings.UserAccountCredentials = null;

                    // Null profile data clears the saved experimental settings, so the next API is
                    // created with SavedUserExperimentalSettings.Empty.
                    userSettings.UserExperimentalSettings = profileData == null
                        ? null
                        : new UserExperimentalSettings
                        {
                            UserId = profileData.UserId,
                            Groups = profileData.ExperimentalGroups,
                        };

                    // Save feature data
                    userSettings.IsLastUserMutedAlertsEnabled = features.IsMutedAlertsEnabled;
                    userSettings.IsLastUserToneDetectorEnabled = features.IsToneDetectorEnabled;

                    // Derived by GetVoxState from both the features and the profile data; null
                    // profile data can at most give Hidden or Inactive.
                    userSettings.LastUserVoxState = GetVoxState(features, profileData);
                });
        }

        private IDisposable SetupCredentialsResetOnUserLogOut(IObservable<ISpellcheckingApi> spellcheckingApi,
            IUserSettings userSettings,
            TrackingClient trackingClient)
        {
            // Emits once for each active status whose auth state says the user should be logged
            // out. Null APIs contribute nothing.
            return spellcheckingApi
                .Select(x => x == null
                    ? Observable.Empty<Unit>()
                    : x.AuthSession.SessionStatus
                        .Where(s => s.IsActive)
                        .Select(s => ((SessionStatus<AuthSessionStatus>.Active) s).Item)
                        .Where(s => s.AuthStatus.Item.ShouldLogout())
                        .Select(s => Unit.Default))
                .Switch()
                .Subscribe(
                    _ =>
                    {
                        // Log out user
                        userSettings.ResetUserSettings(userName: userSettings.GetUserName());
                        // Pushing null credentials makes ObserveSpellcheckingApi produce a null
                        // API, which in turn nulls the profile and the session status.
                        SetUserCredentials(null);
                        trackingClient.Impersonate();
                    });
        }

        /// <summary>
        ///   Check if the logged-in user becomes claimed during logged-in session. Normally happens
        ///   during login but in rare cases it shows that the call with lead to inconsistent state.
        /// </summary>
        private IDisposable SetupReloginForClaimedUser(IObservable<ISpellcheckingApi> spellcheckingApi,
            IUserSettings userSettings)
        {
            // When the current session's user becomes claimed, the saved token credentials are
            // pushed again, which builds a new API from them.
            return spellcheckingApi.Select(UserBecomesClaimedDuringLoggedInSession).Switch()
                .Subscribe(_ => { SetAuthTokenCredentials(userSettings.UserAccountTokenCredentials); });
        }

        private void ApplicationReport(IUserSettings userSettings, IHostApplicationEvents hostEvents)
        {
            // Only logs the current host-specific settings and outcome settings; nothing is
            // changed.
            StringBuilder reportBuilder = new StringBuilder();

            IHostSpecificUserSettings hostSpecific = userSettings.GetHostSpecific(hostEvents.Host.Value.ApplicationType);
            reportBuilder.AppendLine(OfficeWindow.Helpers.SerializeState(hostSpecific,
                x => x.ShowMultipleDisplaysSideEffect,
                x => x.AllowBackgroundChecking,
                x => x.EnableElveraByDefault,
                x => x.IsCheckingEnabledByUser,
                x => x.WasSuccessfullyShutdown));

            RegistryCheckingSettings config = hostSpecific.OutcomeSettings;
            reportBuilder.AppendLine("OutcomeSettings:");
            // Lists only the apps whose value is true, joined with commas.
            reportBuilder.AppendLine(" - EnabledApps: " + string.Join(", ", config.EnabledApps.Where(kv => kv.Value).Select(kv => kv.Key)));
            reportBuilder.AppendLine($" - Genre: {config.Genre}");
            reportBuilder.AppendLine($" - Goals: A={config.Goals.Audience} | D={config.Goals.Domain} | F={config.Goals.Formality}");

            reportBuilder.AppendLine(OfficeWindow.Helpers.SerializeState(hostSpecific.TaskPaneSettings,
                x => x.TaskPaneDockPosition,
                x => x.TaskPaneRect));

            IHostSpecificAppSettings hostSpecificAppSettings =
                userSettings.GetHostSpecificAppSettings(hostEvents.Host.Value.ApplicationType);
            reportBuilder.AppendLine(OfficeWindow.Helpers.SerializeState(hostSpecificAppSettings, x => x.MultipleDisplaySettings));

            log.Debug($"Application report:\n{reportBuilder}");
        }

        private string GetCapiClientSubtypeFromApplicationType(OfficeApplicationType applicationType)
        {
            // Every non-Word host maps to "outlook", including any host type other than Word and
            // Outlook.
            if (applicationType != OfficeApplicationType.Word)
            {
                return "outlook";
            }

            return "word";
        }

        /// <summary>
        /// Tries to retrieve the <see cref="IAddInChildInstance"/> related to specified window.
        /// </summary>
        /// <param name="wnd">The window.</param>
        /// <returns>Child add-in instance related to specified window.</returns>
        private Option<IAddInChildInstance> GetChildForWindow(IOfficeWindow wnd)
        {
            var id = wnd.Id;
            // TryGetValue gives an Option of the stored Option, and Bind flattens it. A missing
            // key and a failed-creation entry therefore both give None.
            var result = ((IDictionary<int, Option<IAddInChildInstance>>)children).TryGetValue(id);

            return result.Bind(Func.Self);
        }

        /// <summary>
        ///   Creates new instance of <see cref="IAddInChildInstance"/> for the provided window, if provided
        ///   window is valid.
        /// </summary>
        /// <param name="wnd">Office window.</param>
        /// <param name="childTracking">Tracking client to use in newly created instance.</param>
        private Option<IAddInChildInstance> CreateAddInChildInstance(IOfficeWindow wnd,
            IDocumentSpecificTrackingClient childTracking)
        {
            // Returns None without calling the factory when the window's document is closed or
            // cannot be read.
            if (!TestIfDocumentIsUsable(wnd))
            {
                log.Debug("Document is not usable.");
                return None;
            }

            try
            {
                Document doc = wnd.Document;
                // Creation runs through the main-thread dispatcher. Its HostEventsRelay passes
                // host events tied to this one document to the child.
                IAddInChildInstance instance = dispatcher.WithMainThreadFallback(() =>
                    addInChildInstanceFactory.CreateAddInChildInstance(new HostEventsRelay(hostApplicationEvents, doc),
                        doc, wnd, childTracking));

                // Teardown is attached only to a real instance; a null result is logged and
                // becomes None through Optional.
                if (instance != null)
                {
                    AttachDisposablesToInstance(instance);
                }
                else
                {
                    log.Warn("Factory was not able to create a child instance.");
                }

                // The None produced on a null result or an exception is stored in the children
                // map, which marks the window as failed until the next sweep or retry.
                return Optional(instance);
            }
            catch (Exception e)
            {
                log.ErrorException("Couldn't create AddInChildInstance", e);
            }

            return None;
        }

        private void AttachDisposablesToInstance(IAddInChildInstance instance)
        {
            // Disposing this composite destroys the instance through the factory and stops the
            // visibility subscription, so removal from childrenSubscriptions controls the child's
            // lifetime.
            var disposables = new CompositeDisposable();
            disposables.Add(Disposable.Create(() => { addInChildInstanceFactory.DestroyInstance(instance); }));
            // Each task pane visibility change triggers a sweep for dead children on the
            // dispatcher scheduler.
            disposables.Add(
                instance.TaskPane.VisibilityChanged
                    .ObserveOn(dispatcherScheduler)
                    .Subscribe(_ => ClearUnusableChildInstances()));

            // If the instance already has a composite, the new disposables are nested into it
            // rather than replacing it, so the earlier teardown still runs.
            childrenSubscriptions.AddOrUpdate(instance, disposables,
                (childInstance, existingComposite) =>
                {
                    existingComposite.Add(disposables);
                    return existingComposite;
                });
        }

        /// <summary>
        /// Tries to retrieve the reply action from OfficeExplorer and activate it.
        /// </summary>
        /// <param name="control">The <see cref="IRibbonControl"/> object related to the Outlook ribbon.</param>
        /// <returns>True if reply activated, false otherwise.</returns>
        public bool TryActivateReply(IRibbonControl control)
        {
            using (log.DebugTraceMethod())
            {
                // A null context means no window to act on, and the method returns false without
                // logging an error.
                if (control.Context == null)
                {
                    return false;
                }

                // Wraps the ribbon context as an inspector only to read its object class; the
                // reply path is taken only when that class is an explorer.
                _Inspector inspector = new _Inspector(null, control.Context);
                if (inspector.Class == OlObjectClass.olExplorer)
                {
                    try
                    {
                        _Explorer explorer = inspector.Application.ActiveExplorer();
                        int selectionCount = explorer.Selection.Count;

                        MailItem mailItem = null;
                        // Only a selection of exactly one item is handled; any other count,
                        // including zero, returns false. Selection indexing starts at 1.
                        if (selectionCount == 1)
                        {
                            mailItem = explorer.Selection[1] as MailItem;
                        }
                        else
                        {
                            log.Error("Multiple mail items are selected.");
                            return false;
                        }

                        if (mailItem != null)
                        {
                            // The reply runs through the built-in "Reply" command, and only when
                            // the selected item is a mail item.
                            explorer.CommandBars.ExecuteMso("Reply");
                            return true;
                        }

                        log.Error("MailItem is null.");
                        return false;
                    }
                    catch (Exception e)
                    {
                        log.Error("Failed to execute 'Reply' command: " + e.Message);
                        return false;
                    }
                }

                log.Error("The ribbon control context is not an Outlook Explorer.");
                return false;
            }
        }

        /// <summary>
        /// Enables checking for all children.
        /// </summary>
        public void EnableCheckingForAll()
        {
            using (log.DebugTraceMethod())
            {
                // Dead children are swept first, so checking is only enabled on windows whose
                // documents are still usable.
                ClearUnusableChildInstances();
                foreach (var childInstanceKp in children)
                {
                    childInstanceKp.Value.Do(child =>
                    {
                        // Children with checking already enabled, or with no ribbon view model
                        // yet, are skipped.
                        if (child.RootViewModel?.RibbonViewModel != null &&
                            !child.RootViewModel.RibbonViewModel.CheckingEnabled)
                        {
                            log.Debug($"EnableChecking. EnableCheckingForAll");
                            child.RootViewModel.RibbonViewModel.EnableChecking.Execute(true).Subscribe();
                        }
                    });
                }
            }
        }

        private IDocumentSpecificTrackingClient GetOrCreateChildTrackingForWindow(IOfficeWindow wnd,
            DocumentTrackingSessionStorage documentTrackingSessionStorage,
            TrackingClient trackingClient)
        {
            // An existing child's tracking client is reused, so metrics for a window continue in
            // one session. A missing entry or a failed entry gets a new client built from the
            // document's storage.
            return children.TryGetValue(wnd.Id, out var childInstanceWithState)
                ? childInstanceWithState.Match(
                    Some: childInstance => childInstance.DocumentTracking,
                    None: trackingClient.ForChildInstance(documentTrackingSessionStorage)
                )
                : trackingClient.ForChildInstance(documentTrackingSessionStorage);
        }

        /// <summary>
        /// Tries to find the corresponding <see cref="IAddInChildInstance"/> for the given <see cref="IOfficeWindow"/>; Creates the related instance if not found.
        /// </summary>
        /// <param name="document">The <see cref="Document"/> to search.</param>
        /// <param name="wnd">The window.</param>
        /// <param name="alwaysCreate">True to always create a new instance.</param>
        /// <returns>An instance of <see cref="IAddInChildInstance"/> representing child add-in related to specified window.</returns>
        private Option<IAddInChildInstance> GetOrCreateChildForWindow(Document document,
            IOfficeWindow wnd, bool alwaysCreate, IDocumentSpecificTrackingClient childTracking)
        {
            using (log.DebugTraceMethod())
            {
                // Paired with CreateChildInstanceEnd before return, so the metric covers the
                // lookup and any creation.
                childTracking.Metrics.OpenDocumentMetrics.CreateChildInstance();
                int key = wnd.Id;

                // indicates that an old instance was returned, thus it does not need to proceed to subscribe state to events.
                bool oldInstanceReturned = false;
                // When creating a new AddInChildInstance put document/window/tracking to subject if someone
                // needs it in current thread. Definitely needed for constructing TaskPane, RootViewModel.
                RecentDocument = Some(document);
                RecentOfficeWindow = Some(wnd);
                RecentDocumentTracking = Some(childTracking);
                // A new key runs the factory. An existing child is returned as is, or replaced
                // when alwaysCreate is set, and a None entry is retried. The oldInstanceReturned
                // flag records the reuse case so that subscriptions are not attached twice.
                Option<IAddInChildInstance> childInstanceOption =
                    children.AddOrUpdate(key, key0 => CreateAddInChildInstance(wnd, childTracking),
                        (key0, maybeOldChildInstance)
                            => maybeOldChildInstance.BiBind(
                                oldChildInstance =>
                                {
                                    // The replaced child is shut down before its successor is
                                    // created, so two children never share a window Id.
                                    if (alwaysCreate)
                                    {
                                        log.Warn($"A child instance for window {key0} already exists, shutting it down.");
                                        oldChildInstance.Shutdown();
                                        return CreateAddInChildInstance(wnd, childTracking);
                                    }
                                    else
                                    {
                                        log.Debug($"A child instance for window {key0} already exists.");
                                        oldInstanceReturned = true;
                                        return Some(oldChildInstance);
                                    }
                                },
                                None: () =>
                                {
                                    log.Warn(
                                        $"Old child instance was not properly initialized. Window = {key0}");
                                    return CreateAddInChildInstance(wnd, childTracking);
                                }));

                // This is needed only to transfer values to the child creation event if no new instance has been
                // created due to "alwaysCreate=false". For example, it happens on Outlook.ItemLoad for the same Body.
                // The event goes over Explorer and Reading windows, but the AddInChildInstance is created for the first
                // one, so transferring document, window and tracking does not matter and must be cleared.
                RecentDocument = None;
                RecentDocumentTracking = None;
                RecentOfficeWindow = None;

                // Only newly created children get ribbon invalidation wiring; a reused child
                // already has it from its own creation.
                if (!oldInstanceReturned)
                {
                    childInstanceOption.Do(instance =>
                    {
                        // Invalidates the ribbon once at start and again each time the child swaps
                        // its RibbonViewModel.
                        IObservable<Unit> invalidateOnVmInstanceChange = instance.RootViewModel
                            .WhenAnyValue(x => x.RibbonViewModel)
                            .Select(_ => Unit.Default)
                            .StartWith(Unit.Default)
                            .ObserveOn(dispatcherScheduler)
                            .Do(_ => listenRibbonPropertyChanged.OnRibbonInvalidated());

                        // Follows the current view model's Invalidated events, and Throttle
                        // collapses bursts. For example, five events within 100 ms cause one
                        // invalidation 0.1 seconds after the last one.
                        IObservable<Unit> invalidateOnVmPropertyChange = instance.RootViewModel
                            .WhenAnyValue(x => x.RibbonViewModel)
                            .Where(x => x != null)
                            .Select(x => x.Invalidated.StartWith(Unit.Default)
                                .Throttle(TimeSpan.FromSeconds(0.1), dispatcherScheduler)
                            ).Switch()
                            .ObserveOn(dispatcherScheduler)
                            .Do(_ => listenRibbonPropertyChanged.OnRibbonInvalidated());

                        // Both streams are merged into a single subscription, so one disposable
                        // stops both.
                        IObservable<Unit> onRibbonInvalidatedObs =
                            Observable.Create((IObserver<Unit> observer) =>
                                new CompositeDisposable(
                                    invalidateOnVmInstanceChange.Subscribe(observer),
                                    invalidateOnVmPropertyChange.Subscribe(observer)));

                        // it can be already disposed because the ChildInstance.Shutdown can be called before the code above.
                        if (childrenSubscriptions.TryGetValue(instance, out CompositeDisposable disposable))
                        {
                            // The subscription is added to the child's composite and ends when
                            // ShutdownChild disposes it. If the child was already removed, nothing
                            // is subscribed.
                            disposable.Add(onRibbonInvalidatedObs.Subscribe());
                        }
                    });
                }

                childTracking.Metrics.OpenDocumentMetrics.CreateChildInstanceEnd();
                return childInstanceOption;
            }
        }

        /// <summary>
        /// Tests idempotent if document is usable.
        /// </summary>
        private bool TestIfDocumentIsUsable(IOfficeWindow officeWindow)
        {
            try
            {
                // Any exception from reading the document, for example a closed COM object, counts
                // as unusable rather than propagating.
                return dispatcher.WithMainThreadFallback(() => officeWindow.Document.IsUsable(false));
            }
            catch (Exception)
            {
                return false;
            }
        }

        private void ClearUnusableChildInstances()
        {
            using (log.DebugTraceMethod())
            {
                // Splits entries into failed ones (None) and live ones. Failed entries are simply
                // dropped, and live ones are shut down if their document is gone.
                var (absentChildInstances, childInstances) = children.Partition(kvp => kvp.Value.IsNone);

                absentChildInstances.Iter(kvp =>
                {
                    // A failed entry has no disposables, so removing it from the map is enough.
                    children.TryRemove(kvp.Key, out var _);
                });

                foreach (var kvp in childInstances)
                {
                    kvp.Value.Do(child =>
                    {
                        var key = kvp.Key;

                        // If the document was closed the instance doesn't make sense, so remove it.
                        if (!TestIfDocumentIsUsable(child.OfficeWindow))
                        {
                            // Shuts the child down through the same path as a document close.
                            log.Debug("Shutting down child for unusable document. Key: {0}", key);
                            ShutdownChild(key);
                        }
                    });
                }
            }
        }

        private void ShutdownChild(int key)
        {
            using (log.DebugTraceMethod())
            {
                // TryRemove makes a second shutdown of the same key a logged no-op.
                if (children.TryRemove(key, out var instance))
                {
                    instance
                        .Do(child =>
                        {
                            // Disposing the child's subscriptions runs the factory's
                            // DestroyInstance along with the ribbon and visibility subscriptions.
                            if (childrenSubscriptions.TryRemove(child, out var disposable))
                            {
                                disposable.Dispose();
                            }
                            try
                            {
                                // Tracking is flushed after each child shutdown; a failure is only
                                // logged.
                                tracking.Flush();
                            }
                            catch (Exception e)
                            {
                                log.Error("Failed to call FlushGnar.", e);
                            }
                        })
                        .IfNone(() => log.Debug("Child for {0} was not initialized.", key));
                }
                else
                {
                    log.Debug("No child for {0} -- nothing to shut down.", key);
                }
            }
        }

        /// <summary>
        /// Informs that user changed credentials.
        /// </summary>
        public void SetUserCredentials(UserAccountCredentials userAccountCredentials)
        {
            // Each setter fills one slot of the tuple and leaves the others null, so the selector
            // in ObserveSpellcheckingApi picks the supplied kind. Passing null here signs the user
            // out.
            userTokenAndCredentialsSubject.OnNext(new AccountCredentialsTuple(null, null,
                userAccountCredentials, null));
        }

        public void SetUserGoogleCredentials(UserAccountGoogleCredentials userAccountGoogleCredentials)
        {
            userTokenAndCredentialsSubject.OnNext(
                new AccountCredentialsTuple(null, null, null, userAccountGoogleCredentials));
        }

        public void SetUserOAuthCredentials(UserAccountOAuthCredentials userAccountOAuthCredentials)
        {
            // Uses the single-argument tuple constructor for the OAuth case.
            userTokenAndCredentialsSubject.OnNext(
                new AccountCredentialsTuple(userAccountOAuthCredentials));
        }

        public void SetAuthTokenCredentials(UserAccountTokenCredentials userAccountTokenCredentials)
        {
            // Also used by the claimed-user relogin to rebuild the API from the saved token.
            userTokenAndCredentialsSubject.OnNext(new AccountCredentialsTuple(userAccountTokenCredentials,
                null, null, null));
        }

        /// <summary>
        /// Shuts down the add-in application.
        /// </summary>
        public void Shutdown()
        {
            using (log.DebugTraceMethod())
            {
                // Only the first caller passes this check; later or concurrent calls log and
                // return.
                lock (shutdownSync)
                {
                    if (shuttingDown)
                    {
                        log.Debug("Already shut(ting) down, ignoring this call.");
                        return;
                    }

                    shuttingDown = true;
                }

                // Calls Shutdown on every created child directly; failed entries are skipped by
                // Iter.
                foreach (var instance in children)
                {
                    instance.Value.Iter(child => { child.Shutdown(); });
                }

                try
                {
                    // Records a clean exit in the host-specific settings; a failure here is logged
                    // and does not stop the rest of the shutdown.
                    UserSettings.GetHostSpecific(hostApplicationEvents.Host.Value.ApplicationType)
                        .WasSuccessfullyShutdown = true;
                }
                catch (Exception e)
                {
                    log.ErrorException("Can't set WasSuccessfullyShutdown to true", e);
                }

                Elvera.Batteries.Utils.Try(() =>
                {
                    trackHostAppStabilityTask?.Dispose();
                }, null);
                // Releases the document events, settings pipelines, properties and credential
                // subject created in the constructor.
                compositeDisposable?.Dispose();
                tracking.TrackHostAppClosed();
            }
        }

        /// <summary>
        ///  Get the IRibbonViewModel corresponding to the given control object.
        /// </summary>
        public IRibbonViewModel GetRibbonViewModel(IRibbonControl control)
        {
            // Public form that discards the diagnostic text.
            return GetRibbonViewModel(control, out string _);
        }

        private IRibbonViewModel GetRibbonViewModel(IRibbonControl control, out string trackingInfo)
        {
            trackingInfo = null;
            // Returns null once Shutdown has begun, so ribbon callbacks during teardown do not
            // touch children.
            if (shuttingDown)
            {
                trackingInfo = "shutting down";
                return null;
            }

            object context = control.Context;
            if (context == null)
            {
                trackingInfo = "control context is null";
                return null;
            }

            var trackingInfoLambda = string.Empty;

            // A failing window lookup is logged and turned into null, and its message is kept for
            // trackingInfo.
            var mayBeWindow = officeWindowFactory
                .GetOfficeWindowForRibbon(ControlContext.Create(context))
                .IfFail(e =>
                {
                    log.ErrorException("Error in GetOfficeWindowForRibbon(control).", e);
                    trackingInfoLambda = $"Error in GetOfficeWindowForRibbon(control): {e}";
                    return null;
                });

            if (mayBeWindow != null)
            {
                // Maps the window's child to its ribbon view model. A missing child or a failed
                // entry gives null.
                return GetChildForWindow(mayBeWindow)
                    .Map(child => child.RootViewModel.RibbonViewModel)
                    .IfNoneUnsafe(() =>
                    {
                        trackingInfoLambda =
                            $"child window with id '{mayBeWindow.Id}' is null. childrenCount = {children.Count}";
                        return null;
                    });
            }
            else
            {
                trackingInfo = trackingInfoLambda;
                return null;
            }
        }

        private bool EnsureNonNullContext(object context)
        {
            // A null context tracks "no document open" and shows the no-document message before
            // filtering the activation out.
            if (context == null)
            {
                log.Debug("control context is null");
                tracking.NoDocumentIsOpened("control context is null");
                dialogService.ShowMessage(UI.Properties.Resources.Dialog_NoDocumentIsOpen);
                return false;
            }

            return true;
        }

        private void ShowCheckingActivationFailureDialog(Exception failureReason)
        {
            // Used when a child could not be created on open or activate: it tracks the reason,
            // logs it and shows a warning that links to the help page.
            tracking.NoDocumentIsOpened(failureReason.Message);
            log.ErrorException("Checking can not be started.", failureReason);
            dialogService.ShowWarning(UI.Resources.Properties.Resources.ErrorLoad_Title,
                UI.Resources.Properties.Resources.ErrorLoad_NoDocOpened,
                new Uri(UI.Resources.Properties.Resources.UrlNoDocOpen));
        }

        private VoxStateType GetVoxState(IUserFeatures userFeatures, IUserProfileData userProfileData)
        {
            // Checked in order: Vox off gives Inactive, and no positive institution gives Hidden.
            // Active requires profile data with Vox enabled and a style guide enabled; anything
            // else gives Inactive. For example, IsVoxEnabled true with InstitutionId 0 gives
            // Hidden.
            if (!userFeatures.IsVoxEnabled)
            {
                return VoxStateType.Inactive;
            }

            if (userFeatures.InstitutionId <= 0)
            {
                return VoxStateType.Hidden;
            }

            if (userProfileData != null
                && userProfileData.VoxEnabled
                && userProfileData.VoxInfo.Match(vi => vi.StyleGuideEnabled, false))
            {
                return VoxStateType.Active;
            }

            return VoxStateType.Inactive;
        }

        private IObservable<Unit> UserBecomesClaimedDuringLoggedInSession(ISpellcheckingApi spellcheckingApi)
        {
            // A null API means no session to watch, so nothing is emitted.
            if (spellcheckingApi == null)
                return Observable.Empty<Unit>();

            // Takes the first logged-in state's claimed flag. If it is already claimed, nothing is
            // watched; otherwise later states are followed, and each claimed value triggers a
            // relogin. A failure on the initial read counts as claimed, so no monitoring starts.
            return ClaimedAndWeHaventSeenItHappenObs()
                .Catch<bool, Exception>(exc =>
                {
                    log.DebugException("HasClaimedGroupObs. Fail. Initial state subscription", exc);
                    return Observable.Return(true);
                })
                .FirstAsync()
                .Select(hasClaimedGroup =>
                {
                    // An empty result here means a user who was already claimed at login never
                    // triggers the relogin.
                    if (hasClaimedGroup) return Observable.Empty<bool>();

                    // Monitoring errors are logged and end the watch silently instead of erroring
                    // the subscription in the constructor.
                    return ClaimedAndWeHaventSeenItHappenObs()
                        .Catch<bool, Exception>(exc =>
                        {
                            log.DebugException("HasClaimedGroupObs. Fail. Monitoring change subscription", exc);
                            return Observable.Empty<bool>();
                        });
                })
                .Switch()
                .Where(hasClaimedGroup => hasClaimedGroup)
                .Select(s => Unit.Default);

            // Projects each active, logged-in session status to the user data's HasClaimedGroup
            // flag; other statuses are skipped.
            IObservable<bool> ClaimedAndWeHaventSeenItHappenObs() =>
                spellcheckingApi.AuthSession.SessionStatus
                    .Where(s => s.IsActive)
                    .Select(s => ((SessionStatus<AuthSessionStatus>.Active) s).Item)
                    .Where(s => s.AuthStatus.Item.IsAuthLoggedIn)
                    .Select(s => ((AuthStatusInternal<Tuple<AuthDetails, AuthUserData, DapiUserData, SubscriptionUserData>>.
                        AuthLoggedIn) s.AuthStatus.Item).Item.Item2.HasClaimedGroup);
        }

        private void TrackPing(IUserProfile userProfile)
        {
            // A null profile still sends a ping with a null user Id.
            var userId = userProfile?.UserProfileData?.UserId;
            bool isElveraEnabledByDefault = UserSettings.GetHostSpecific(this).EnableElveraByDefault;
            tracking.TrackPing(userId, isElveraEnabledByDefault);
        }

        /// <summary>
        ///   Called on the application is started, COM Addin is loaded and Elvera startup button is
        ///   shown to a user. After this moment, the start-flow is not related to initialization
        ///   anymore but other actions such as sidepane loading or ribbon interaction.
        /// </summary>
        public void OnApplicationUIInitialized()
        {
            // Runs its measurements only once; later calls return at once.
            if (isApplicationUIInitializedTracked)
            {
                return;
            }

            isApplicationUIInitializedTracked = true;

            // Logs the per-item UI thread usage gathered during startup, then the total.
            MetricsStatistics elapsedData = ThreadUsageTracker.GetMeasuredData();
            tracking.Metrics.UIInitializationMetrics.OnApplicationInited(elapsedData.Total);

            StringBuilder serializedValue = new StringBuilder();
            serializedValue.AppendLine("UI thread usage during Application initialization.");
            serializedValue.AppendLine("Detailed (ms):");
            elapsedData.Detailed.Iter(x => serializedValue.AppendLine($" - {x.Key} = {x.Value}"));
            serializedValue.AppendLine($"Total (ms): {elapsedData.Total}");
            log.Debug(serializedValue);

            // A missing measurement is passed on as null and logged as -1.
            int? individualMeasurement =
                ThreadUsageTracker.GetIndividualMeasurement(IndividualMeasurementType.StartingElvera);
            tracking.Metrics.UIInitializationMetrics.OnStartingElveraButtonInited(individualMeasurement);
            log.Debug($"Starting Elvera button show time (ms): {individualMeasurement ?? -1}");
        }

        /// <summary>
        /// Set by OnApplicationUIInitialized so that it tracks only once.
        /// </summary>
        private bool isApplicationUIInitializedTracked;
    }
}
