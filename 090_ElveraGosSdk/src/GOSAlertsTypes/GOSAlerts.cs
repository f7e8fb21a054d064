using System;
using System.Threading.Tasks;
using Elvera;
using Elvera.Gos.Sdk;
using Elvera.Gos.Sdk.GOSAlertsTypes;
using Hash = System.UInt32;

namespace Elvera.Gos.Sdk.GOSAlertsTypes
{
    /// <summary>
    /// Counts of free and premium alerts for one card layout group, as returned by
    /// GetCardLayoutGroupCounts.
    /// </summary>
    public class CardLayoutGroupCount
    {
        /// <summary>
        /// Values are stored as given; no check is made that the counts are non-negative or that
        /// the group name is non-empty.
        /// </summary>
        public CardLayoutGroupCount(string cardLayoutGroup, int freeAlerts, int premiumAlerts) {
            CardLayoutGroup = cardLayoutGroup;
            FreeAlerts = freeAlerts;
            PremiumAlerts = premiumAlerts;
        }

        /// <summary>
        /// Properties have private setters, so an instance cannot be changed after construction.
        /// </summary>
        public string CardLayoutGroup { get; private set; }

        public int FreeAlerts { get; private set; }

        public int PremiumAlerts { get; private set; }
    }
}

namespace Elvera.Gos.Sdk
{
    public interface IGOSAlerts
    {
        /// <summary>
        /// Subscribe and unsubscribe calls come in pairs; the unsubscribe forms take GOSNothing and
        /// so carry no subscription identity.
        /// </summary>
        Task<GOSNothing> SubscribeToAlertCollection(SubscribeToAlertCollectionRequest request);
        Task<GOSNothing> UnsubscribeToAlertCollection(GOSNothing request);
        Task<GOSNothing> SubscribeToSelectedAlert(SubscribeToSelectedAlertRequest request);
        Task<GOSNothing> UnsubscribeToSelectedAlert(GOSNothing request);
        Task<GOSNothing> ApplyAlerts(ApplyAlertsRequest request);
        Task<GOSNothing> RemoveAlerts(RemoveAlertsRequest request);
        Task<GOSNothing> SetAlertsVisibility(SetAlertsVisibilityRequest request);
        Task<GOSNothing> UpdateAlertsVisibility(UpdateAlertsVisibilityRequest request);
        Task<GOSNothing> ScrollAlertIntoView(ScrollAlertIntoViewRequest request);
        /// <summary>
        /// Returns one entry per card layout group inside a CardLayoutGroupCounts wrapper.
        /// </summary>
        Task<CardLayoutGroupCounts> GetCardLayoutGroupCounts(GOSNothing request);
    }
}
