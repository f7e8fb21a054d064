/*
 * Builds the add-in's Ninject dependency container and returns it. It first creates the
 * DiagnosticHelper and logs the environment, then initialises LanguageExt and binds loggers, UI
 * services, document models, settings, service API configurations and clients, pop-up windows,
 * view models, dispatchers and tracking clients. Most bindings are lazy: lambdas that read
 * `Instance` fields, `connectedApp` or the kernel run only when a type is first resolved, so those
 * fields must be set before anything depending on them is requested. It ends by setting the
 * process-wide TLS protocols.
 */
using System;
using System.Net;
using System.Reactive.Concurrency;
using System.Windows.Threading;

using Elvera.AddIn.Connect.Configuration;
using Elvera.AddIn.Connect.Integration;
using Elvera.AddIn.Connect.OfficeWindow;
using Elvera.AddIn.Connect.Providers;
using Elvera.AddIn.Interfaces;
using Elvera.AddIn.Interfaces.AlertVisibility;
using Elvera.AddIn.Interfaces.Diagnostics;
using Elvera.AddIn.Interfaces.Office;
using Elvera.AddIn.Interfaces.OperationContext;
using Elvera.AddIn.Interfaces.Settings;
using Elvera.AddIn.Model;
using Elvera.AddIn.Model.AlertVisibility;
using Elvera.AddIn.Model.DocumentStorage;
using Elvera.AddIn.Model.Factory;
using Elvera.AddIn.Model.Office;
using Elvera.AddIn.Model.OperationContext;
using Elvera.AddIn.Model.UE.ViewModel;
using Elvera.AddIn.Settings;
using Elvera.AddIn.Settings.HostSpecific;
using Elvera.AddIn.UI.UtilsUI;
using Elvera.AddIn.UI.View.ViewsNew;
using Elvera.AddIn.UI.View.ViewsNew.ToneDetector;
using Elvera.AddIn.Utils;
using Elvera.AddIn.Utils.WinApiUtils;
using Elvera.Api.CommonApi;
using Elvera.Api.Interfaces;
using Elvera.Api.UpdateApi;
using Elvera.Http;
using Elvera.Logging;
using Elvera.Multitasking;
using Elvera.Tracking;
using Elvera.Tracking.Felog;
using Elvera.Tracking.Gnar;
using Elvera.Tracking.Statsc;
using NetOffice.OfficeApi;
using Ninject;
using Ninject.Extensions.NamedScope;
using static LanguageExt.FSharp;

namespace Elvera.AddIn.Connect {

    using UI.View;
    using UI.View.Helpers;
    using UI.View.Ribbon;
    using UI.ViewModel;

    public partial class Connect : Extensibility.IDTExtensibility2, IRibbonExtensibility, ICustomTaskPaneConsumer, IDocumentEventsHandler {

        #region App life cycle

        /// <summary>
        /// Takes the UI thread's dispatcher and captures it in the document processor, text
        /// extractor and `dispatcherScheduler` bindings. The `Dispatcher` and
        /// `IMainThreadDispatcher` bindings use the `dispatcher` field instead.
        /// </summary>
        private Ninject.IKernel CreateKernel(Dispatcher mainThreadDispatcher) {
            using (log.DebugTraceMethod()) {
                try {
                    // Each lambda is evaluated when diagnostics are read, not here, so later
                    // values of `connectedApp` show up. A null app gives "<null>", an empty
                    // Version or Unknown, and load time reads 0 while `AddinLoadWatch` is still
                    // running.
                    diagnosticHelper = new DiagnosticHelper(
                        () => connectedApp?.ApplicationVersion ?? new Version(),
                        () => connectedApp?.UserFriendlyOffice6432Version ?? "<null>",
                        () => connectedApp?.ApplicationName ?? "<null>",
                        () => connectedApp?.ApplicationType ?? OfficeApplicationType.Unknown,
                        () => AddinLoadWatch.IsRunning ? 0 : AddinLoadTime,
                        onConnectedCompleteDateTime
                    );

                    LogEnvironment();
                } catch (Exception ex) {
                    // A failure while building diagnostics or logging the environment is only
                    // logged, so kernel construction still goes ahead.
                    log.ErrorException("Couldn't log environment.", ex);
                }

                // Registers LanguageExt's class instances before any binding below can be
                // resolved.
                LanguageExt.ClassInstances.ClassInstancesAssembly.Initialise();

                var kernel = new Ninject.StandardKernel();
                // Removing the missing-binding resolvers turns off Ninject's implicit self-binding
                // of concrete types. Every type that is resolved, including each window class,
                // must therefore have an explicit binding such as the `ToSelf()` ones below;
                // otherwise activation fails.
                kernel.Components.RemoveAll<Ninject.Planning.Bindings.Resolvers.IMissingBindingResolver>();

                // Creates a new logger for each injection. It is named after the type that
                // declares the injection target plus the first four characters of a fresh Guid,
                // for example "Elvera.AddIn.Model.XUnits 3f2a", so instances of one class log
                // under distinct names.
                kernel
                    .Bind<ILoggerEx>()
                    .ToMethod(ctx => Logging.Logging.GetLogger($"{(ctx.Request.Target.Member.DeclaringType ?? typeof(object)).FullName} {Guid.NewGuid().ToString().Substring(0, 4)}"));

                kernel.Bind<ILogManager>().ToConstant(Logging.Logging.LogManager);
                kernel.Bind<ILogExtractor>().To<Logging.NLogImpl.NLogExtractor>().InSingletonScope();

                kernel.Bind<DiagnosticHelper>().ToConstant(diagnosticHelper);
                kernel.Bind<IDiagnosticHelper>().ToConstant(diagnosticHelper);

                //UI
                kernel.Bind<UI.App>().ToMethod(_ => Instance.WpfApp);
                // These `Instance` lambdas run at resolution time and return whatever the field
                // holds then, so the WPF app and task pane factory must exist before a dependent
                // is resolved.
                kernel.Bind<ICTPFactory>().ToMethod(_ => Instance.TaskPaneFactory);
                kernel.Bind<IElveraTaskPane>().To<ElveraTaskPane>();
                kernel.Bind<IAddInChildInstance>().To<AddInChildInstance>();
                kernel.Bind<IContextMenuService>().To<ContextMenuService>();

                // The ribbon is passed as a lambda, so the invalidator reads
                // `Instance.ribbonComponent` each time it fires rather than at kernel creation.
                kernel.Bind<IListenRibbonPropertyChanged>().ToConstant(new InvalidateRibbonOnPropertyChange(() => Instance.ribbonComponent));

                kernel.Bind<IActiveXDataProvider>().To<ActiveXDataProvider>().InSingletonScope();
                kernel.Bind<IApplicationConfigurationProvider>().To<ApplicationConfigurationProvider>();

                kernel.Bind<IInteractionWindows>().To<Integration.InteractionWindows>();

                // Because this is a singleton, `ribbonIconDpi` is read once, at first resolution;
                // later changes to the field are not seen.
                kernel.Bind<IDesktopDPIProvider>()
                    .ToMethod<DesktopDPIProvider>(_ => new DesktopDPIProvider(ribbonIconDpi))
                    .InSingletonScope();

                kernel.Bind<IAddInVersionProvider>()
                    .ToMethod(_ => new AddInVersionProvider(AddInVersion))
                    .InSingletonScope();

                kernel.Bind<IDialogService>().To<MessageBoxDialogService>().InSingletonScope();
                kernel.Bind<IRootViewModel>().To<UI.ViewModel.RootViewModel>();
                kernel.Bind<IPlatformService>().To<PlatformService>();
                // The factory keeps the resolution context so it can create child instances from
                // the kernel on demand.
                kernel.Bind<IAddInChildInstanceFactory>().ToMethod<AddInChildInstanceFactory>(ctx => new AddInChildInstanceFactory(ctx));

                //Models
                kernel.Bind<IDocumentProcessorFactory>()
                    .To<DocumentProcessorFactory>()
                    .WithConstructorArgument("applicationCurrentDispatcher", _ => mainThreadDispatcher);

                // Like the child-instance factory, these factories receive the Ninject context to
                // resolve their products later.
                kernel.Bind<IDocumentTextExtractorFactory>()
                    .ToMethod<DocumentTextExtractorFactory>(ctx => new DocumentTextExtractorFactory(ctx));

                kernel.Bind<IDocumentValidatorFactory>()
                    .ToMethod<DocumentValidatorFactory>(ctx => new DocumentValidatorFactory(ctx));
                    
                kernel.Bind<ISpellcheckingApiFactory>().To<SpellcheckingApiFactory>();

                kernel.Bind<IHostApplicationEvents>().ToMethod(_ => Instance.hostApplicationEvents);
                // The Connect object itself handles document events; binding it as a constant
                // shares this one instance with every consumer.
                kernel.Bind<IDocumentEventsHandler>().ToConstant(this).InSingletonScope();
                kernel.Bind<IAddInApplication>().To<AddInApplication>().InSingletonScope();

                // `InCallScope` shares one provider within a single root resolution. The lambda
                // reads `RecentDocument` from the singleton `IAddInApplication` at that moment, so
                // an object graph keeps the document that was recent when it was built. The same
                // applies to the window and tracking providers below.
                kernel.Bind<IDocumentProvider>().ToMethod(ctx => new DocumentProvider(ctx.Kernel.Get<IAddInApplication>().RecentDocument)).InCallScope();
                kernel.Bind<ICurrentWindowProvider>().ToMethod(ctx => new CurrentWindowProvider(ctx.Kernel.Get<IAddInApplication>().RecentOfficeWindow)).InCallScope();
                kernel.Bind<IDocumentTrackingProvider>().ToMethod(ctx => new DocumentTrackingProvider(ctx.Kernel.Get<IAddInApplication>().RecentDocumentTracking)).InCallScope();

                kernel.Bind<IFeaturesProvider>().To<FeaturesProvider>();

                kernel.Bind<ISystemOfficeAddinPolicies>().To<SystemOfficeAddinPolicies>().InSingletonScope();
                kernel.Bind<IOutlookUserSettings>().To<OutlookUserSettings>().InSingletonScope();
                kernel.Bind<IWordUserSettings>().To<WordUserSettings>().InSingletonScope();
                kernel.Bind<IOutlookAppSettings>().To<OutlookAppSettings>().InSingletonScope();
                kernel.Bind<IWordAppSettings>().To<WordAppSettings>().InSingletonScope();
                kernel.Bind<IUserSettings>().To<RegistryUserSettings>().InSingletonScope();
                // `AppSettings.Current` is read once, on first resolution, and that object is then
                // returned for both `AppSettings` and `IAppSettings`.
                kernel.Bind<AppSettings>().ToMethod(_ => AppSettings.Current).InSingletonScope();
                kernel.Bind<IAppSettings>().ToMethod(_ => AppSettings.Current).InSingletonScope();

                // One `XUnits` is shared by all objects created within the same root resolution.
                kernel.Bind<IXUnits>().To<XUnits>().InCallScope();

                kernel.Bind<IOfficeWindows>().To<OfficeWindows>();
                kernel.Bind<IOfficeWindowFactory>().To<OfficeWindowFactory>().InSingletonScope();

                kernel.Bind<IXAlertsFactory>().To<XAlertsFactory>();
                kernel.Bind<IXCheckerFactory>().To<XCheckerFactory>();
                kernel.Bind<IToneDetectorFactory>().To<ToneDetectorFactory>();
                kernel.Bind<IEmotionUrlBuilder>().To<EmotionUrlBuilder>();
                kernel.Bind<IAlertVisibilityManagerFactory>().To<AlertVisibilityManagerFactory>();

                kernel.Bind<IUnitsSyncFactory>().To<UnitsSyncFactory>();

                kernel.Bind<IWordOperationContext>().To<WordOperationContext>();

                kernel.Bind<IDocCheckerAlertProcessor>().To<DocCheckerAlertProcessor>();

                kernel.Bind<IAlertVisibilityPriority>().To<AlertVisibilityPriority>();
                kernel.Bind<IXUnderlinesMarker>().To<OverlayUnderlinesMarker>();

                // Unlike the lazy bindings, these API configurations are built here from the
                // current `AppSettings` values. A later change to the URLs does not reach them.
                kernel.Bind<CapiConfig>().ToConstant(CapiConfig.CreateFromBaseUrl(AppSettings.Current.CapiUrl, AppSettings.Current.OriginUrl));

                // Auth
                kernel.Bind<Elvera.Auth.AuthApi.AuthApiConfig>()
                    .ToConstant(Elvera.Auth.AuthApi.AuthApiConfig.CreateFromBaseUrl(AppSettings.Current.AuthUrl, AppSettings.Current.OriginUrl, AppSettings.Current.App, AppSettings.Current.ClientId));

                kernel.Bind<Elvera.Auth.DapiApi.DapiApiConfig>()
                    .ToConstant(Elvera.Auth.DapiApi.DapiApiConfig.CreateFromBaseUrl(AppSettings.Current.DapiUrl, AppSettings.Current.OriginUrl));

                // Dox
                kernel.Bind<Elvera.Api.DoxApi.DoxApiConfig>()
                    .ToConstant(Elvera.Api.DoxApi.DoxApiConfig.CreateFromBaseUrl(AppSettings.Current.DoxUrl, AppSettings.Current.OriginUrl));

                // Subscription
                kernel.Bind<Elvera.Api.SubscriptionApi.SubscriptionApiConfig>()
                    .ToConstant(Elvera.Api.SubscriptionApi.SubscriptionApiConfig.CreateFromBaseUrl(
                        AppSettings.Current.SubscriptionUrl,
                        AppSettings.Current.OriginUrl));

                // Update configuration combines the add-in version, the update URLs, the .NET 4.5
                // check, whether the OS version is at least 6.1, and a 64-bit hash of the hardware
                // id.
                kernel.Bind<Elvera.Api.Interfaces.UpdateConfig>()
                    .ToConstant(new Elvera.Api.Interfaces.UpdateConfig(
                        AddInVersion,
                        AppSettings.Current.UpdateUrl,
                        AppSettings.Current.UpdateBaseInstallerUrl,
                        CheckFor45DotVersion(),
                        DiagnosticHelper.OSVersion.Version >= new Version(6, 1),
                        Elvera.AddIn.Utils.HardwareHelper.GetHardwareIdHashUInt64()));

                // Not scoped, so every resolution creates a new endpoints client from the redirect
                // URL and the add-in version.
                kernel.Bind<IEndpointsApiClient>().ToMethod(_ => new Elvera.Api.EndpointsApi.EndpointsApiClient(new Elvera.Api.EndpointsApi.EndpointsApiConfig(AppSettings.Current.RedirectUrl.ToString(), AddInVersion.ToString())));


                // Singleton auth client. Its HTTP client adds an origin header carrying the add-in
                // version, the container id string and the enrollment token from the system add-in
                // policies, passed through `fs`. It needs `ContainerIdOption` to resolve first.
                kernel.Bind<Elvera.Auth.Interfaces.IAuthApiClient>()
                    .ToMethod(ctx => {
                        var containerId = ctx.Kernel.Get<ContainerIdOption>();
                        var authApiConfig = ctx.Kernel.Get<Elvera.Auth.AuthApi.AuthApiConfig>();
                        var userSettings = ctx.Kernel.Get<IUserSettings>();
                        var httpClient = Elvera.Http.IHttpClientEx.WithOriginHeader(new Elvera.Http.ApiHttpClient(), AddInVersion.ToString(), containerId.AsString, authApiConfig.OriginHeader, fs<string>(userSettings.SystemOfficeAddinPolicies.ElveraEnrollmentToken));
                        return new Elvera.Auth.AuthApi.AuthClient(authApiConfig, httpClient, containerId.AsString);
                    }).InSingletonScope();

                // Built like the auth client but with the DAPI configuration. The container id
                // reaches only the HTTP header, not the client constructor.
                kernel.Bind<Elvera.Auth.Interfaces.IDapiApiClient>()
                    .ToMethod(ctx => {
                        var containerId = ctx.Kernel.Get<ContainerIdOption>();
                        var dapiApiConfig = ctx.Kernel.Get<Elvera.Auth.DapiApi.DapiApiConfig>();
                        var userSettings = ctx.Kernel.Get<IUserSettings>();

                        var httpClient = Elvera.Http.IHttpClientEx.WithOriginHeader(new Elvera.Http.ApiHttpClient(), AddInVersion.ToString(), containerId.AsString, dapiApiConfig.OriginHeader, fs<string>(userSettings.SystemOfficeAddinPolicies.ElveraEnrollmentToken));
                        return new Elvera.Auth.DapiApi.DapiClient(dapiApiConfig, httpClient);
                    }).InSingletonScope();

                kernel.Bind<IUpdateApiClient>().To<UpdateApiClient>().InSingletonScope();

                kernel.Bind<ISignInOAuthUrlProvider>().To<SignInOAuthUrlProvider>().InSingletonScope();

                // One shared WinForms timer ticking every 10 ms, paired with the scheduler. The
                // name "dispatcherScheduler" must match the named `IScheduler` binding further
                // down.
                kernel.Bind<SharedTimerWrapper>()
                    .ToMethod(ctx => new SharedTimerWrapper(new System.Windows.Forms.Timer { Interval = 10 }, ctx.Kernel.Get<IScheduler>("dispatcherScheduler")))
                    .InSingletonScope();

                // The argument name "applicationCurrentDispatcher" must match the constructor
                // parameter name. If the parameter were renamed, this argument would no longer
                // apply and a `Dispatcher` parameter would be filled from the `Dispatcher` binding
                // (the `dispatcher` field).
                kernel.Bind<IDocumentTextExtractor>().To<DocumentTextExtractor>().WithConstructorArgument("applicationCurrentDispatcher", _ => mainThreadDispatcher);
                kernel.Bind<IDocumentValidator>().To<DocumentValidator>();

                kernel.Bind<IHardwareConfiguration>().To<HardwareConfiguration>().InSingletonScope();

                //Views
                kernel.Bind<SettingsWindowNew>().ToSelf();
                // Each window is bound to itself so it can be created, while its pop-up wrapper is
                // taken from the matching `Instance` field at resolution time.
                kernel.Bind<WindowPopUpWrapper<SettingsWindowNew>>().ToMethod(_ => Instance.settingsWindow);

                kernel.Bind<GoalsWindow>().ToSelf();
                kernel.Bind<WindowPopUpWrapper<GoalsWindow>>().ToMethod(_ => Instance.goalsWindow);

                kernel.Bind<ProxySettingsWindowNew>().ToSelf();
                kernel.Bind<WindowPopUpWrapper<ProxySettingsWindowNew>>().ToMethod(_ => Instance.proxySettingsWindow);

                kernel.Bind<SignInWindow>().ToSelf();
                kernel.Bind<WindowPopUpWrapper<SignInWindow>>().ToMethod(_ => Instance.signInWindow);
                kernel.Bind<UnifiedSignInWindow>().ToSelf();
                kernel.Bind<WindowPopUpWrapper<UnifiedSignInWindow>>().ToMethod(_ => Instance.unifiedSignInWindow);

                kernel.Bind<SocialSigninWindow>().ToSelf();
                kernel.Bind<WindowPopUpWrapper<SocialSigninWindow>>().ToMethod(_ => Instance.socialSignin);

                kernel.Bind<ServiceWindow>().ToSelf();
                kernel.Bind<WindowPopUpWrapper<SupportWindowNew>>().ToMethod(_ => Instance.supportWindow);
                kernel.Bind<SupportWindowNew>().ToSelf();
                kernel.Bind<WindowPopUpWrapper<ProofitMainWindow>>().ToMethod(_ => Instance.proofitWindow);
                kernel.Bind<ProofitMainWindow>().ToSelf();
                kernel.Bind<WindowPopUpWrapper<ProofitAgainWindow>>().ToMethod(_ => Instance.proofitAgainWindow);
                kernel.Bind<ProofitAgainWindow>().ToSelf();
                kernel.Bind<WindowPopUpWrapper<ProofitReadyStatusWindow>>().ToMethod(_ => Instance.proofitReadyStatusWindow);
                kernel.Bind<ProofitReadyStatusWindow>().ToSelf();
                kernel.Bind<WindowPopUpWrapper<MutedAlertsWindow>>().ToMethod(_ => Instance.mutedAlertsWindow);
                kernel.Bind<MutedAlertsWindow>().ToSelf();
                kernel.Bind<WindowPopUpWrapper<MutedAlertsZeroStateWindow>>().ToMethod(_ => Instance.mutedAlertsZeroStateWindow);
                kernel.Bind<MutedAlertsZeroStateWindow>().ToSelf();
                kernel.Bind<WindowPopUpWrapper<ToneDetectorWindow>>().ToMethod(_ => Instance.toneDetectorWindow);
                kernel.Bind<ToneDetectorWindow>().ToSelf();
                kernel.Bind<WindowPopUpWrapper<AboutWindowNew>>().ToMethod(_ => Instance.aboutWindow);
                kernel.Bind<AboutWindowNew>().ToSelf();
                kernel.Bind<WindowPopUpWrapper<ElveraTourWindow>>().ToMethod(_ => Instance.elveraTourWindow);
                kernel.Bind<ElveraTourWindow>().ToSelf();
                kernel.Bind<WindowPopUpWrapper<WelcomeWindow>>().ToMethod(_ => Instance.welcomeWindow);
                kernel.Bind<WelcomeWindow>().ToSelf();
                kernel.Bind<WindowPopUpWrapper<PopupMessageWindow>>().ToMethod(_ => Instance.popupMessageWindow);
                kernel.Bind<PopupMessageWindow>().ToSelf();
                kernel.Bind<WindowPopUpWrapper<MultipleDisplaysSettingsWindow>>().ToMethod(_ => Instance.multipleDisplaysSettingsWindow);
                kernel.Bind<MultipleDisplaysSettingsWindow>().ToSelf();

                // Unlike the other wrappers, the ServiceWindow wrapper is created here as a
                // singleton. Its factory lambda resolves a new `ServiceWindow` from the kernel
                // whenever the wrapper asks for one.
                kernel.Bind<WindowPopUpWrapper<ServiceWindow>>().ToMethod(ctx => new WindowPopUpWrapper<ServiceWindow>(() => ctx.Kernel.Get<ServiceWindow>(), null)).InSingletonScope();

                //ViewModels
                kernel.Bind<ISettingsViewModel>().To<SettingsViewModel>().InSingletonScope();
                kernel.Bind<IAboutViewModel>().To<AboutViewModel>().InSingletonScope();
                kernel.Bind<IUpdateService>().To<UpdateService>().InSingletonScope();
                kernel.Bind<IElveraTourViewModel>().To<ElveraTourViewModel>().InSingletonScope();

                // Both of these use the `dispatcher` field, not the `mainThreadDispatcher`
                // parameter.
                kernel.Bind<Dispatcher>().ToConstant(dispatcher);
                kernel.Bind<IMainThreadDispatcher>().ToMethod(_ => new MainThreadDispatcher(dispatcher)).InSingletonScope();

                // Singleton Rx scheduler on the parameter dispatcher, retrievable by this name
                // (see `SharedTimerWrapper` above).
                kernel.Bind<IScheduler>().ToMethod(_ => new DispatcherScheduler(mainThreadDispatcher)).InSingletonScope().Named("dispatcherScheduler");

                kernel.Bind<IWinApi>().To<WinApi>().InSingletonScope();

                // Every resolution creates a new storage object using the fixed key string shown.
                kernel.Bind<IDocumentStorage<DocumentTrackingSessionStorage>>().ToMethod(_ => new Model.DocumentStorage.DocumentStorage<DocumentTrackingSessionStorage>("Elvera_42__"));
                kernel.Bind<IDocumentProofitStorageFactory>().To<DocumentProofitStorageFactory>();

                kernel.Bind<TrackingClient>().ToSelf().InSingletonScope();

                // Computed once per kernel. The alternative hardware id is tried first and the
                // plain hardware id is the fallback. If both are null, a warning is logged and
                // `ContainerIdOption.Empty` is returned, which later makes Gnar tracking use the
                // dummy client.
                kernel.Bind<ContainerIdOption>().ToMethod(_ => {
                    var rawHardwareId = HardwareHelper.GetAlternativeHardwareId() ?? HardwareHelper.GetHardwareId();
                    if (rawHardwareId == null) {
                        log.Warn("Could not get hardware id, NOT writing Gnar data");
                        return ContainerIdOption.Empty;
                    }
                    var containerId = ContainerId.deriveFromString(rawHardwareId);
                    return ContainerIdOption.NewExists(containerId);
                }).
                InSingletonScope();

                // Without a container id the singleton is a `DummyGnarClient`. Otherwise the Gnar
                // environment is built from that id, the app name "officeAddin" and the add-in
                // version, and it is flagged as test when `DevMode` is on.
                kernel.Bind<IGnarClient>().
                    ToMethod(ctx => {
                        var maybeContainerId = ctx.Kernel.Get<ContainerIdOption>();
                        if (!maybeContainerId.IsExists) return new DummyGnarClient();
                        return new GnarClient(
                        environment: GnarClientEnvironment.createForNewInstance(
                            ((ContainerIdOption.Exists)maybeContainerId).Item,
                            appName: "officeAddin",
                            appVersion: AddInVersion.ToString(),
                            isTest: AppSettings.Current.DevMode),
                        config: GnarConfig.FromBaseUrl(
                            new Uri(AppSettings.Current.GnarUrl),
                            AppSettings.Current.OriginUrl)
                        );
                    }).
                    InSingletonScope();
                // A new wrapper on every resolution, but each one wraps the same singleton Gnar
                // client.
                kernel.Bind<OfficeAddinGnar>().ToMethod(ctx => new OfficeAddinGnar(ctx.Kernel.Get<IGnarClient>()));

                // Statsc always gets the dummy client, regardless of settings.
                kernel.Bind<IStatscClient>().ToMethod((_ => new DummyStatscClient())).InSingletonScope();

                // Not scoped, so each resolution builds a new Felog client from the current Felog
                // and origin URLs and the environment name.
                kernel.Bind<IFelogClient>().ToMethod((ctx => new FelogClient(
                        FelogConfig.FromUrls(AppSettings.Current.FelogUrl, AppSettings.Current.OriginUrl),
                        new FelogEnvironment(app: "officeaddin", version: AddInVersion.ToString(), environment: AppSettings.Current.EnvironmentName)))
                    );
                // As with Gnar, a new wrapper per resolution. Here the Felog client it wraps is
                // also new each time.
                kernel.Bind<OfficeAddinFelog>().ToMethod(ctx => new OfficeAddinFelog(ctx.Kernel.Get<IFelogClient>()));


                kernel.Bind<IHttpClient>().To<DefaultHttpClient>();

                kernel.Bind<RibbonIconHelper>().To<RibbonIconHelper>().InSingletonScope();

                // A process-wide setting that allows TLS 1.2, 1.1 and 1.0 for
                // `ServicePointManager` connections. It is applied before the kernel is returned,
                // so it is in effect before any client bound above is created.
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12 | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls;

                // The caller owns the returned kernel. None of the lazy bindings has run yet.
                return kernel;
            }
        }

        #endregion
    }
}
