/*
 * Sends usage and tone-detector analytics events for the desktop app through a wrapped event
 * client. The constructor builds the transport, registers the client name, version and common
 * variables, and only then creates the ping service on that client. A shared session-metric
 * tracker collects values between SessionStart and SessionEnd. SessionEnd sends the collected
 * values and then clears them. Identity changes reset the ping service, and Dispose flushes
 * pending events before stopping it.
 */
using System;
namespace Elvera.Desktop.Gnar
{
    using System.Windows;
    using Desktop.Core;
    using Desktop.Core.Focus;
    using Http;
    using Tracking.Gnar;
    using Utils;
    
    public class GnarController: IDisposable
    {
        private const string _gnarApi = "https://events.example/api";
        private const bool _isTest = false;
        private readonly string _instanceId;
        private readonly PingService _pingService;
        public WinExtensionGnarClient GnarClient { get; }
        public GnarSessionMetricTracker GnarSessionMetrics { get; } = new GnarSessionMetricTracker();

        public GnarController(string instanceId, string clientId, string clientVersion, string origin, string containerId)
        {
            _instanceId = instanceId;
            // The client id and version together form a second header value, for example "app" and
            // "1.2" give "app/1.2".
            var gnarClientTransport = new GnarClient(
                GnarClientEnvironment.createForNewInstance(ContainerId.deriveFromString(containerId), clientId, clientVersion, _isTest),
                GnarConfig.FromBaseUrl(new Uri(_gnarApi), origin),
                ApiHttpClient.WithHeaders(clientId, clientId + "/" + clientVersion, origin, clientVersion));
            GnarClient = new WinExtensionGnarClient(gnarClientTransport);
            GnarClient.SetClient(clientId, clientVersion);
            // Common variables are set before the ping service is created, so the client carries
            // OS version, instance id and container id before the ping service starts using it.
            SetCommonVars(containerId);
            _pingService = new PingService(GnarClient);
        }

        public void Identify(string userId, bool isAnonymous)
        {
            // Anonymous users are identified with a null id, so their user id is never passed to
            // the client.
            var safeUserId = isAnonymous ? null : userId;
            GnarClient.Identify(safeUserId);
            _pingService.Reset();
        }

        private void SetCommonVars(string containerId)
        {
            GnarClient.SetCommonVars(Environment.OSVersion.Version.ToString(), _instanceId, containerId, false);
        }

        public void SetAppSessionInfo(IElementInfo elementInfo, ICoreSettingsProvider settingsProvider)
        {
            GnarSessionMetrics.SetAppInfo(elementInfo, settingsProvider);
        }
        
        public void Dispose()
        {
            // Waits at most 2000 ms for pending events to flush, then continues with disposal
            // whether or not the flush finished.
            GnarClient.Flush().Wait(2000);
            _pingService?.Dispose();
        }
        
        public void StartUsingElvera()
        {
            GnarClient.StartUsingElvera(Placement.Onboarding.AsStringData());
        }

        public void SessionStart()
        {
            GnarSessionMetrics.StartSession();
        }
        
        public void SessionEnd(Rect fieldSizeInPoints)
        {
            // A zero session duration returns early, so nothing is sent and the tracker is not
            // reset.
            if (GnarSessionMetrics.SessionDuration == 0)
                return;
            // Field size must be stored first because FieldSize.Item1 and Item2 are read in the
            // call below.
            GnarSessionMetrics.SetInputFieldSize(fieldSizeInPoints);
            GnarClient.SessionEnd(
                GnarSessionMetrics.AlertsAcceptedRevision.Value,
                GnarSessionMetrics.AppPlatformType,
                GnarSessionMetrics.OutOfSyncCount.Value,
                GnarSessionMetrics.AlertsShownInline.Value,
                GnarSessionMetrics.FinalTextLength.Value,
                GnarSessionMetrics.SessionDuration,
                GnarSessionMetrics.FieldSize.Item1,
                GnarSessionMetrics.AutocorrectReverted.Value,
                GnarSessionMetrics.FieldSize.Item2,
                GnarSessionMetrics.AutocorrectPopupsShown.Value,
                GnarSessionMetrics.AlertsIgnoredRevision.Value,
                GnarSessionMetrics.KeyTakeawayHeatmapTextEdited.Value,
                GnarSessionMetrics.TypedCharsCount.Value,
                GnarSessionMetrics.AlertsAcceptedInline.Value,
                GnarSessionMetrics.AutocorrectTriggered.Value,
                GnarSessionMetrics.AlertsIgnoredInline.Value,
                GnarSessionMetrics.EmotionsShown.Value
                );
            // Clearing after sending keeps one session's counts out of the next session.
            GnarSessionMetrics.Reset();
        }
        
        public void DisableButtonClick(DisableType disableType, Rect fieldSizeInPoints)
        {
            GnarSessionMetrics.SetInputFieldSize(fieldSizeInPoints);
            GnarClient.DisableButtonClick(
                GnarSessionMetrics.AppPlatformType,
                GnarSessionMetrics.OutOfSyncCount.Value,
                GnarSessionMetrics.FieldSize.Item1,
                disableType,
                GnarSessionMetrics.FieldSize.Item2,
                GnarSessionMetrics.LocationType);
        }
        
        public void TrackGButtonShowsEmotion(string emotion)
        {
            GnarClient.EmogenieShow(emotion);
        }

        public void TrackShowToneDetectorCard(System.Collections.Generic.IList<Tuple<string, double>> emotions)
        {
            // The list must hold at least one entry, or this index throws.
            var emotion = emotions[0].Item1;
            var score = emotions[0].Item2;
            // Optional slots fall back to null; with two entries, emotion3 and score3 stay null.
            var emotion2 = emotions.Count > 1 ? emotions[1].Item1 : null;
            var score2 = emotions.Count > 1 ? (double?) emotions[1].Item2 : null;
            var emotion3 = emotions.Count > 2 ? emotions[2].Item1 : null;
            var score3 = emotions.Count > 2 ? (double?) emotions[2].Item2 : null;
            // The arguments are not passed in rank order, so keep this order matched to the client
            // method when changing either side.
            GnarClient.EmogenieReportShow(score2, emotion2, emotion3, score3, score, emotion);
        }

        public void TrackPositiveToneFeedbackProvided(string emotion)
        {
            GnarClient.EmogenieFeedbackYesButtonClick(emotion);
        }

        public void TrackWrongToneFeedbackProvided(string emotion, string feedback)
        {
            // Only the exact, case-sensitive text "Offensive" maps to OFFENSIVE; any other value,
            // including null, maps to CHANGE_RECS.
            var r = feedback == "Offensive" ? Reason.OFFENSIVE : Reason.CHANGE_RECS;
            GnarClient.EmogenieFeedbackNoButtonClick(emotion, r);
        }
    }
}
