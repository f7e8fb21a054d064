using System.Threading;
using Elvera.Domain.Models.Suggestions;
using Elvera.Domain.TextChecking.Alerts;
using Elvera.Services.Premium;
using Elvera.UI.Classic.Premium;

namespace Elvera.UI.Classic.RevisionPopup.Interfaces
{
    /// <summary>
    /// What the assistant's cards report to the controller behind them.
    /// </summary>
    public interface IRevisionModelListener
    {
        bool OnApplySuggestion(Suggestion suggestion);

        bool OnApplySuggestion(AlertId alertId, int suggestionIndex);

        void OnDismissAlert();

        void OnRemoveLocalAlert(string alertId);

        void OnAddToDictionary();

        void OnHide();

        void OnTryGetNext();

        void OnTryGetPrevious();

        void OnShowLearnMore();

        void OnShowToneDetector();

        void OnAcknowledgeAlert(RenderableAlert alert, bool wasAcknowledged);

        void OnKeyPointAlertAction(RenderableAlert alert, bool isKeyPoint);

        void OnPremiumCardShown(PremiumCardType premiumCardType);

        void OnPremiumUpgrade(PremiumUpgradeSource source, PremiumCardType premiumCardType);

        /// <summary>
        /// The no-alerts card is shown; the token is cancelled when another card replaces it first.
        /// </summary>
        void OnNoAlertsCardShown(CancellationToken hideCancellationToken, bool isZeroState);

        void OnNotify(string controlId, string actionType);
    }
}
