using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Elvera.AddIn.Connect.Configuration;
using Elvera.AddIn.Interfaces;
using Elvera.AddIn.Interfaces.Diagnostics;
using Elvera.AddIn.Interfaces.Tracking;
using Elvera.AddIn.Interfaces.ViewModels;
using Elvera.AddIn.Utils;
using Elvera.AddIn.Utils.Diagnostics;
using Elvera.Api.Interfaces;
using Elvera.Batteries;
using Elvera.Http;
using Elvera.Json;
using Elvera.Tracking.Felog;
using Elvera.Tracking.Gnar;
using Elvera.Tracking.Metrics;
using Elvera.Tracking.Statsc;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;
using otp = System.Collections.Generic.KeyValuePair<string, Elvera.Json.JsonValue>;
using DataDictionary = System.Collections.Generic.Dictionary<string, object>;

namespace Elvera.Tracking
{
    /// <summary>
    /// The add-in's tracking, one per add-in session: usage events (clicks, windows shown) go to
    /// Gnar, what the add-in knows of its host's health (loaded, stability, crashes, errors, logs) to
    /// Felog, counters to Statsc, and the user's identity and profile to Mixpanel (through the
    /// tracking proxy of the <c>irbisUrl</c> setting). Each document gets a client of its own
    /// (<see cref="ForChildInstance"/>), whose events carry the document's id and session.
    /// </summary>
    public class TrackingClient : ITrackingClient
    {
        private static readonly TimeSpan FlushTimeout = TimeSpan.FromSeconds(5);

        private readonly OfficeAddinGnar gnar;
        private readonly OfficeAddinFelog felog;
        private readonly IStatscClient statsc;
        private readonly IMixpanelClient mixpanel;
        private readonly IDiagnosticHelper diagnostics;
        private readonly IHostApplicationEvents hostEvents;
        private readonly ContainerIdOption containerId;
        private readonly ApplicationsMetrics metrics;
        private readonly ObservableProperty<string> userId = new ObservableProperty<string>(null);
        private readonly Lazy<EnvironmentInfo> environment;

        public TrackingClient(
            OfficeAddinGnar gnar,
            OfficeAddinFelog felog,
            IStatscClient statsc,
            AppSettings appSettings,
            IHostApplicationEvents hostEvents,
            IDiagnosticHelper diagnostics,
            ContainerIdOption containerId)
        {
            this.gnar = gnar;
            this.felog = felog;
            this.statsc = statsc;
            this.hostEvents = hostEvents;
            this.diagnostics = diagnostics;
            this.containerId = containerId;
            var irbis = appSettings.IrbisUrl.TrimEnd('/');
            mixpanel = new MixpanelClient(appSettings.ClientId, containerId.AsString,
                new BufferedMixpanelApi(new Uri(irbis + "/track/"), 50, new DefaultHttpClient(), System.Reactive.Concurrency.TaskPoolScheduler.Default),
                new BufferedMixpanelApi(new Uri(irbis + "/engage/"), 50, new DefaultHttpClient(), System.Reactive.Concurrency.TaskPoolScheduler.Default));
            environment = new Lazy<EnvironmentInfo>(() => diagnostics.GetEnvironmentInfo(hostEvents.Host.Value));

            var store = new MetricStore();
            metrics = new ApplicationsMetrics
            {
                metricStore = store,
                gnar = gnar,
                felog = felog,
                markSaveOld = FuncConvert.FromAction<string>(mark => ((IMetricStore<string>)store).MarkSaveOld(null, mark)),
                uiInitializationMetrics = new UIInitializationMetrics(gnar, statsc)
            };
            ToneDetector = new ToneDetectorTracking(this, null, null);
        }

        /// <summary>This add-in session's id, which every Felog event carries.</summary>
        public string AppSession { get; } = Guid.NewGuid().ToString("N");

        public IApplicationsMetrics Metrics => metrics;

        public IToneDetectorTracking ToneDetector { get; }

        internal FSharpOption<string> UserIdOption => userId.Value == null ? null : FSharpOption<string>.Some(userId.Value);

        internal EnvironmentInfo Environment => environment.Value;

        /// <summary>The tracking of one document, in its tracking session.</summary>
        public IDocumentSpecificTrackingClient ForChildInstance(DocumentTrackingSessionStorage session)
        {
            var documentMetrics = metrics.NewDocumentMetrics(AppSession, userId, session.DocId, session.SessionId, Environment);
            return new DocumentSpecificTrackingClient(this, session.DocId, session.SessionId, documentMetrics);
        }

        // ---- the add-in's life

        public void TrackHostAppLoaded(int dpi, IOSVersionInfo osVersion, string osBitCapacity, DotNetVersionInfo dotNetVersion,
            IDetailedOfficeVersionInfo officeInfo, IUserSettings userSettings, IOfficeApplicationInfo host,
            LoadingTimeInfo loadingTime, UnifiedSigninTypes unifiedSignin, ContainerIdOption container)
        {
            var underlineEngine = userSettings.UnderlineEngineType;
            gnar.appLoadedEnvironment.Value = FSharpOption<GnarAppLoadedEnvironment>.Some(new GnarAppLoadedEnvironment(
                osVersion.VersionString, osBitCapacity, host.ApplicationName, host.ApplicationVersion.ToString(),
                officeInfo.BitCapacity, underlineEngine != UnderlineEngineType.InDocument, unifiedSignin.ToString()));

            var hostSettings = userSettings.GetHostSpecific(host.ApplicationType);
            felog.OfficeAddinLoaded(Some(userSettings.GetUserId()), Environment, underlineEngine.SafeSerialize(),
                hostSettings.WasSuccessfullyShutdown, Date(userSettings.InstallationFailed), Date(userSettings.LoadingFailed),
                loadingTime, unifiedSignin.ToString(), AppSession);
            // Until it closes cleanly, the next start counts this session as not shut down.
            hostSettings.WasSuccessfullyShutdown = false;

            Event("addin-load", "load", Pair("dpi", dpi), Pair("dotNetRelease", dotNetVersion.ReleaseNumber), Pair("containerId", container.AsString));
            statsc.Increment("officeaddin.loaded", 1);
        }

        /// <summary>How stable the host has been since the last start, read off Office's thread.</summary>
        public Task TrackHostAppStability()
        {
            return Task.Run(() =>
            {
                var stability = diagnostics.Monitoring.GetStabilityInfo();
                felog.OfficeAddinStability(UserIdOption, Environment, stability, AppSession);
                foreach (var crash in stability.NewCrashInfos)
                {
                    Event("hostAppCrash", "hostAppCrash", Pair("message", crash.Message), Pair("time", crash.DateTime.ToString("o")));
                }
            });
        }

        public void TrackHostAppClosed()
        {
            var host = hostEvents.Host.Value;
            if (host != null)
            {
                // Reaching here means Office let the add-in close.
                Event("addin-close", "close");
            }

            felog.OfficeAddinClosed(userId.Value, Environment, AppSession);
        }

        public void TrackCrashed(string exceptionType, string exceptionMessage, string stackTraceHash, string crashId,
            string deviceId, string crashUserId, string addInVersion, string officeVersion, string officeProduct, string officeBitness,
            string officeGuid, string officeBuildNo, string osVersion, string osBuildNumber, string netFrameworkVersion,
            string netFrameworkRelease, int dpi)
        {
            felog.OfficeAddinCrashed(AppSession, exceptionMessage, exceptionType, crashId, stackTraceHash, deviceId, crashUserId,
                hostEvents.Host.Value?.ApplicationName, osBuildNumber, officeProduct, officeBitness, officeGuid, officeBuildNo,
                netFrameworkVersion, netFrameworkRelease);
            Event("addin-crash", "crash", Pair("crashId", crashId), Pair("errorFullName", exceptionType), Pair("addInVersion", addInVersion),
                Pair("officeVersion", officeVersion), Pair("osVersion", osVersion), Pair("dpi", dpi));
            statsc.Increment("officeaddin.crashed", 1);
        }

        /// <summary>The crash's log (the recent log lines) for the crash id, with the stack trace compressed.</summary>
        public Task PostCrashLog(string crashId, string crashDump, string addInVersion, string officeVersion, string osVersion,
            string exceptionType, string exceptionMessage, string stackTraceHash, string stackTrace)
        {
            return felog.SendCrash(AppSession, crashId, crashDump, addInVersion, officeVersion, hostEvents.Host.Value?.ApplicationName,
                osVersion, exceptionType, exceptionMessage, stackTraceHash, LZString.CompressToEncodedURIComponent(stackTrace ?? string.Empty));
        }

        public void TrackUnhandledException(string message, string additionalInfo, Exception ex)
        {
            felog.OfficeAddinError(AppSession, message, additionalInfo, ex?.Message, ex?.ToString());
        }

        public void NoDocumentIsOpened(string message)
        {
            felog.NoDocumentIsOpened(AppSession, UserIdOption, Environment, message);
        }

        /// <summary>The lines of the checking log that the log target hands on.</summary>
        public void DocCheckerLog(IEnumerable<(string key, string value)> data)
        {
            felog.felog.Send(felog.officeaddin("docCheckerLog"),
                JsonObject.ofPairs(data.Select(x => new otp(x.key, x.value == null ? JsonValue.Null : JsonValue.NewString(x.value)))));
        }

        public void LatencyMetricsLog(string message, List<KeyValuePair<string, double>> data)
        {
            var host = hostEvents.Host.Value;
            felog.LatencyMetricsLog(UserIdOption, Environment.OsVersion, containerId.AsString, host?.ApplicationName,
                host?.ApplicationVersion.ToString(), message, data);
        }

        // ---- the user

        public void TrackLoggedIn(string loggedInUserId)
        {
            userId.Set(loggedInUserId);
            if (loggedInUserId == null)
            {
                return;
            }

            mixpanel.Alias(loggedInUserId);
            mixpanel.Identify(loggedInUserId);
            var firstUsed = hostEvents.Host.Value?.IsOutlook == true ? MPConst.DateOutlookAddinFirstUsed : MPConst.DateWordAddinFirstUsed;
            mixpanel.ProfileSetData(new DataDictionary { { firstUsed, DateTime.UtcNow.ToString("s") } });
            Event("signin-form-success", "success");
        }

        /// <summary>Back to the anonymous user of this machine (after signing out).</summary>
        public void Impersonate()
        {
            userId.Set(null);
            mixpanel.Identify(containerId.AsString);
        }

        public void TrackPing(string pingUserId, bool isAutoOpen)
        {
            Event("addin-ping", "ping", Pair("isAutoOpen", isAutoOpen));
            if (pingUserId != null && hostEvents.Host.Value?.IsOutlook == true)
            {
                mixpanel.ProfileSetData(new DataDictionary { { MPConst.OutlookAddinEnabledOnStartup, isAutoOpen } });
            }
        }

        public void TrackSignInFormAttempt(UnifiedSigninTypes unifiedSigninType) =>
            Event("signin-form-attempt", "attempt", Pair("signinType", unifiedSigninType.ToString()));

        public void SendAddInClickSignInCancelAsync() => Click("signinCancel-button-click");

        // ---- clicks and windows

        public void TrackAboutClicked() => Click("about-button-click");
        public void TrackLogOutClicked() => Click("logOut-button-click");
        public void TrackTourWindowClicked() => Click("tour-button-click");
        public void TrackTourWindowOpened(string tourButtonLocation) => Event("tour-popup-show", "show", Pair("location", tourButtonLocation));
        public void TrackSupportClicked() => Click("support-button-click");
        public void TrackProofitClicked() => Click("proofit-button-click");
        public void TrackGoalsClicked() => Click("goals-button-click");
        public void TrackDisabledSuggestionsClicked(bool isZeroState) => Click("disabledSuggestions-button-click", Pair("isZeroState", isZeroState));
        public void TrackFreemiumWindowButtonClick(string freemiumWindowType) => Click("freemiumWindow-button-click", Pair("windowType", freemiumWindowType));
        public void TrackGetPremiumButtonClick(string freemiumWindowType) => Click("getPremium-button-click", Pair("windowType", freemiumWindowType));
        public void TrackSettingsGetPremiumClicked() => Click("getPremium-button-click", Pair("placement", "settings"));
        public void TrackGoalsGoPremiumClicked() => Click("getPremium-button-click", Pair("placement", "goals"));
        public void TrackSettingClickedCheckForUpdates() => Click("checkForUpdates-button-click");
        public void TrackSettingClickedProxySettings(bool isUsingProxyCredentials) => Click("proxySettings-button-click", Pair("isUsingProxyCredentials", isUsingProxyCredentials));
        public void TrackDpiNotificationShown() => Event("dpiNotification-popup-show", "show");
        public void TrackDpiNotificationClose(bool dontDisplayAgain) => Click("dpiNotificationClose-button-click", Pair("dontDisplayAgain", dontDisplayAgain));
        public void TrackNotificationDisplaySettingsOpenButtonClicked() => Click("displaySettings-button-click", Pair("placement", "notification"));
        public void TrackSupportWindowDisplaySettingsOpenButtonClicked() => Click("displaySettings-button-click", Pair("placement", "support"));
        public void TrackClaimedUserInvitationShown() => Event("claimedUserInvitation-popup-show", "show");
        public void TrackClaimedUserInvitationClicked() => Click("claimedUserInvitation-button-click");

        public void TrackDisplaySettingsChanged(MultipleDisplayOption oldValue, MultipleDisplayOption newValue) =>
            Event("displaySettings-option-change", "change", Pair("from", oldValue.ToString()), Pair("to", newValue.ToString()));

        /// <summary>Sends what is waiting; false when it could not all go within the time allowed.</summary>
        public bool Flush()
        {
            var all = Task.WhenAll(gnar.gnar.Flush(), felog.felog.Flush(), mixpanel.Flush());
            return all.Wait(FlushTimeout) && !all.IsFaulted;
        }

        // ---- helpers for this client and the documents' clients

        internal void Click(string eventName, params otp[] props) => Event(eventName, "click", props);

        internal void Event(string eventName, string action, params otp[] props)
        {
            gnar.trackAddin(eventName, action, null, null, FSharpOption<FSharpList<otp>>.Some(ListModule.OfSeq(props)));
        }

        internal static otp Pair(string key, string value) => new otp(key, value == null ? JsonValue.Null : JsonValue.NewString(value));

        internal static otp Pair(string key, long value) => new otp(key, JsonValue.NewInteger(value));

        internal static otp Pair(string key, bool value) => new otp(key, JsonValue.NewBool(value));

        private static FSharpOption<T> Some<T>(T value) => value == null ? null : FSharpOption<T>.Some(value);

        private static FSharpOption<DateTime> Date(DateTime? value) => value.HasValue ? FSharpOption<DateTime>.Some(value.Value) : null;
    }
}
