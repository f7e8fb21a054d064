namespace Elvera.Desktop.Gnar
{
    /// <summary>
    /// The business metrics: events go to Gnar, the session's counters are kept here and sent with
    /// the session's metrics. The UI state is set by the app as it changes.
    /// </summary>
    public class BusinessMetricTracker : IBusinessMetricTracker
    {
        private readonly WinExtensionGnarClient _gnarClient;

        public BusinessMetricTracker(WinExtensionGnarClient gnarClient)
        {
            _gnarClient = gnarClient;
        }

        public ISessionMetricTracker SessionMetrics { get; } = new SessionMetricTracker();

        public MaybeUiType CurrentUiType { get; set; } = MaybeUiType.Undefined;

        public InstallerType CurrentInstallerType { get; set; } = InstallerType.Unknown;

        public bool IsSduiFeed { get; set; }

        public bool IsGButtonAnchoringEnabled { get; set; }

        public bool IsAnchoringAnimationEnabled { get; set; }

        public void TrackFatalException(string crashId, string exceptionType, string message, string hash, bool isSduiFeed)
        {
            _gnarClient.FatalException(crashId, exceptionType, message, hash, isSduiFeed);
        }

        public void AutocorrectSettingsToggleClick(EnabledChoice choice)
        {
            _gnarClient.AutocorrectSettingsToggleClick(choice);
        }

        public void LongDocumentNotificationClose(LongDocumentNotificationType notificationType, bool isLimitedDocumentRangeEnabled)
        {
            _gnarClient.LongDocumentNotificationClose(notificationType, isLimitedDocumentRangeEnabled);
        }
    }
}
