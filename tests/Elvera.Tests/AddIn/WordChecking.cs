using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Subjects;
using System.Threading;
using AddInApiServer;
using AuthServer;
using Elvera.AddIn.Interfaces;
using Elvera.AddIn.Model;
using Elvera.AddIn.Model.Factory;
using Elvera.AddIn.Model.Units;
using Elvera.AddIn.Model.UserTypeSpecificComputer;
using Elvera.AddIn.Settings;
using Elvera.AddIn.Settings.HostSpecific;
using Elvera.AddIn.Utils;
using Elvera.Api.CommonApi;
using Elvera.Api.Data;
using Elvera.Api.DoxApi;
using Elvera.Api.Interfaces;
using Elvera.Api.SessionManagement;
using Elvera.Api.SpellcheckingApi;
using Elvera.Api.SubscriptionApi;
using Elvera.Auth;
using Elvera.Auth.AuthApi;
using Elvera.Auth.DapiApi;
using Elvera.Auth.Interfaces;
using Elvera.Batteries;
using Elvera.Http;
using Elvera.Multitasking;
using LanguageExt;
using Moq;
using NetOffice.StandIn;
using Xunit;
using Checking = CheckingServer.CheckingServer;
using Unit = System.Reactive.Unit;

namespace Elvera.Tests.AddIn
{
    /// <summary>
    /// Test helper: the checking model of one document of the stand-in Word (050's units and their
    /// sync with the document, the checker and its session to the local checking server, the
    /// alerts), with the steps DocChecker takes on Word's thread: start, sync the units, submit,
    /// place the alerts that come back. DocChecker itself needs WPF's Dispatcher (Rx's
    /// ObserveOn(Dispatcher) in its constructor), which Mono's WindowsBase doesn't implement. What
    /// comes with the add-in's start (its application, tracking) is mocked.
    /// </summary>
    sealed class WordChecking : IDisposable
    {
        public static readonly TimeSpan Wait = TimeSpan.FromSeconds(30);
        private const string Origin = "https://addin.elvera.test";

        public readonly Checking Server = new Checking(Checking.FreePort());
        private readonly AuthHttpServer auth = new AuthHttpServer(AuthHttpServer.FreePort());
        private readonly ApiHttpServer api = new ApiHttpServer(ApiHttpServer.FreePort());
        private readonly Subject<EventArgs> tick = new Subject<EventArgs>();
        private readonly Thread wordThread;
        private volatile bool stopped;
        private readonly CooperativeCOMScheduler scheduler;
        private readonly IUserTypeSpecificCheckingSettings settings;
        private readonly List<(int Revision, Alert Alert)> received = new List<(int, Alert)>();
        private int finishedRevisions;

        public readonly WordDoc Document;
        public readonly XUnits Units = new XUnits();
        public readonly IDocCheckerAlerts Alerts;
        public readonly XUnitsSync Sync;
        public readonly IXChecker Checker;

        /// <param name="open">Opens the document to check in the running stand-in Word (or a mail's).</param>
        public WordChecking(Func<WordDoc> open, OfficeApplicationType host = OfficeApplicationType.Word,
            Option<CensoredTextSearchType> censoredTextSearchType = default)
        {
            Server.Start();
            auth.Start();
            api.Start();
            // Word's thread for the work the model posts to it: it ticks every 10 ms, as the shared timer does.
            wordThread = new Thread(() =>
            {
                while (!stopped)
                {
                    tick.OnNext(EventArgs.Empty);
                    Thread.Sleep(10);
                }
            }) { IsBackground = true };
            wordThread.Start();
            scheduler = new CooperativeCOMScheduler(wordThread, tick, new[] { Tuple.Create(ScheduleMode.MainThread, (Func<IEnumerable<Unit>>) (() => new Unit[0])) });
            scheduler.Start();

            Document = open();
            var doc = new NetOffice.WordApi.Application(null, Document.Host).ActiveDocument;
            var documentProvider = Mock.Of<IDocumentProvider>(p => p.GetCurrentDocument() == doc);
            var profile = new Mock<IUserProfile> { DefaultValue = DefaultValue.Mock };
            var application = new Mock<IAddInApplication> { DefaultValue = DefaultValue.Mock };
            application.Setup(a => a.UserSettings).Returns(new RegistryUserSettings(new WordUserSettings(), new OutlookUserSettings(),
                new WordAppSettings(), new OutlookAppSettings(), new SystemOfficeAddinPolicies(), false));
            application.Setup(a => a.UserProfile).Returns(new ObservableProperty<IUserProfile>(profile.Object));
            application.Setup(a => a.HostApplication.ApplicationType).Returns(host);
            var tracking = new Mock<IDocumentSpecificTrackingClient> { DefaultValue = DefaultValue.Mock };
            var trackingProvider = Mock.Of<IDocumentTrackingProvider>(p => p.GetTracking() == tracking.Object);
            settings = UserTypeSpecificCheckingSettingsFactory.Create(profile.Object, host);

            Alerts = new XAlertsFactory().Create(settings);
            Alerts.SetFilter(settings.PersonalizeSettings(null));
            Sync = (XUnitsSync) new UnitsSyncFactory(Units, documentProvider).CreateUnitsSync(Alerts, scheduler);
            Checker = new XCheckerFactory(Units, new FeaturesProvider(application.Object), trackingProvider, application.Object.UserSettings, application.Object)
                .CreateChecker(SpellcheckingApi().CreateApiModel(DocumentId.NewDocumentId("doc-1"), Genre.General));
            Checker.AlertReceived.Subscribe(a => { lock (received) received.Add((a.Revision, a.Alert)); });
            Checker.FinishedRevision.Subscribe(_ => Interlocked.Increment(ref finishedRevisions));

            // As DocChecker starts checking: the checker, then the units from the document.
            Units.RecheckNeeded = true;
            Checker.Start();
            Sync.Reset();
            if (censoredTextSearchType.IsSome)
                Sync.CreateUnitsFromDoc(censoredTextSearchType);
            else
                Sync.PostCommandFirst(false);
            Sync.Active = true;
            SyncUnits();
        }

        /// <summary>018's checking API as the add-in builds it, signed in anonymously at the sign-in stand-in.</summary>
        private ISpellcheckingApi SpellcheckingApi()
        {
            var authConfig = AuthApiConfig.CreateFromBaseUrl(auth.AuthUrl, Origin, "officeAddin", "office-addin");
            var authClient = new AuthClient(authConfig, Http(authConfig.OriginHeader), "container-1");
            var anonymous = ((IAuthApiClientEx) authClient).GetUserOrAnonymousEx(new AnonymousAuthDetails("", "", null, null)).Result;
            var details = ((AuthStatusInternal<AuthDetailsEx>.AuthLoggedIn) ((AuthResult<AuthStatusInternal<AuthDetailsEx>>.Success) anonymous).Item).Item.AuthDetails;
            var dapiConfig = DapiApiConfig.CreateFromBaseUrl(auth.DapiUrl, Origin);
            var edCredential = new EdCredential("office_plugin", "word", "1.0.0");
            var authSession = new AuthSession(authClient, new DapiClient(dapiConfig, Http(dapiConfig.OriginHeader)),
                new SubscriptionClient(SubscriptionApiConfig.CreateFromBaseUrl(api.BaseUrl + "subscriptions", Origin), Http(Origin)),
                new DoxClient(DoxApiConfig.CreateFromBaseUrl(api.BaseUrl + "dox", Origin), Http(Origin)),
                AuthSessionCredentials.NewAuthDetails(details), edCredential, SavedUserExperimentalSettings.Empty);
            return new SpellcheckingApi(authSession, CapiConfig.CreateFromBaseUrl(Server.CapiUrl, Origin), edCredential, "container-1", null);
        }

        private static IHttpClient Http(string origin) => IHttpClientEx.WithOriginHeader(new ApiHttpClient(), "1.0.0", "container-1", origin, null);

        /// <summary>Brings the units in step with the document, as DocChecker's slices of unit sync do.</summary>
        public void SyncUnits() => BudgetingHelper.RunUntilOrSingle(Sync.DoNextUnitSyncTask, 10000, () => !Sync.ProcessingFinished);

        /// <summary>Submits the units' changes once the checker finds it time to, and waits for the server to finish them.</summary>
        public void Submit()
        {
            var finished = finishedRevisions;
            var deadline = DateTime.Now + Wait;
            while (finishedRevisions == finished)
            {
                Assert.True(DateTime.Now < deadline, "no revision was checked");
                Checker.SubmitIfNeeded();
                Thread.Sleep(50);
            }
        }

        /// <summary>
        /// Places the alerts received for a revision, as DocChecker does with each: into its unit on
        /// the current text (dropped when it no longer fits there), then among the alerts.
        /// </summary>
        public XAlert[] PlaceReceivedAlerts(int revision = 0)
        {
            (int Revision, Alert Alert)[] alerts;
            lock (received)
            {
                alerts = received.Where(a => a.Revision == revision).ToArray();
            }

            return alerts.Select(a => XAlert.CreateFromAlert(a.Alert, a.Revision, settings))
                .Where(x => x != null && Units.SyncReceivedAlertThreadSafe(x, () => Sync.ProcessingFinished))
                .Select(x =>
                {
                    Units.AddAlert(x);
                    Alerts.Add(x);
                    return x;
                })
                .ToArray();
        }

        public void Dispose()
        {
            Checker.Dispose();
            scheduler.Dispose();
            stopped = true;
            wordThread.Join();
            Server.Dispose();
            auth.Dispose();
            api.Dispose();
        }
    }
}
