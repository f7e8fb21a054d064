using System.Text.Json.Serialization;

namespace Elvera.Gos.Sdk
{
    /// <summary>
    /// The alerts protocol as the desktop's alerts handler speaks it (0.1.4): the page names the
    /// alerts of a request in lists of per-alert infos, whose enums are the ones beside
    /// CardLayoutGroupCounts. The requests hold both forms, so the members of the newer form are not
    /// required, and the callbacks it names can't come over the wire at all.
    /// </summary>
    public static partial class GOSAlertsTypes
    {
        public class ApplyAlertInfo
        {
            public ApplyAlertInfo(string alertId, int alternativeIndex, FeedForm? feedForm)
            {
                AlertId = alertId;
                AlternativeIndex = alternativeIndex;
                FeedForm = feedForm;
            }

            public string AlertId { get; private set; }

            public int AlternativeIndex { get; private set; }

            public FeedForm? FeedForm { get; private set; }
        }

        public class RemoveAlertInfo
        {
            public RemoveAlertInfo(string alertId, RemovalReason removalReason)
            {
                AlertId = alertId;
                RemovalReason = removalReason;
            }

            public string AlertId { get; private set; }

            public RemovalReason RemovalReason { get; private set; }
        }

        public class AlertVisibilityInfo
        {
            public AlertVisibilityInfo(string alertId, AlertVisibility visibility)
            {
                AlertId = alertId;
                Visibility = visibility;
            }

            public string AlertId { get; private set; }

            public AlertVisibility Visibility { get; private set; }
        }

        public partial class ApplyAlertsRequest
        {
            [JsonPropertyName("applyAlertsInfo")]
            public ApplyAlertInfo[] ApplyAlertsInfo { get; set; }
        }

        public partial class RemoveAlertsRequest
        {
            [JsonPropertyName("removeAlertsInfo")]
            public RemoveAlertInfo[] RemoveAlertsInfo { get; set; }
        }

        public partial class SetAlertsVisibilityRequest
        {
            [JsonPropertyName("alertsVisibilityInfo")]
            public AlertVisibilityInfo[] AlertsVisibilityInfo { get; set; }
        }

        public partial class UpdateAlertsVisibilityRequest
        {
            [JsonPropertyName("alertsVisibilityInfo")]
            public AlertVisibilityInfo[] AlertsVisibilityInfo { get; set; }
        }
    }
}
