/*
 * Declares the callbacks an SDUI card raises for user actions, such as moving between cards,
 * removing cards or alerts, applying an alternative, opening links and reporting errors. Every
 * member returns a bool to the caller.
 */
using Elvera.Domain.Models.SDUI;
using Elvera.SDUI.Core;

namespace Elvera.UI.SDUI
{
    /// <summary>
    /// Proxies actions from SDUI component to UI backend application
    /// </summary>
    public interface ISDUICardActionsHandler
    {
        /// <summary>
        /// Passes the id of the control that raised the notification along with its user-action
        /// payload.
        /// </summary>
        bool OnNotify(
            string controlId,
            ActionNotifyUserAction actionNotifyUserAction
        );

        bool OnOpenSettings();
        bool OnOpenToneDetector();
        bool OnUpgradeToPremium();
        bool OnOpenFeedback();
        bool OnCloseCard();
        bool OnNextCard();
        bool OnPrevCard();
        /// <summary>
        /// A card is identified by both its alert id and the SDUI root component id.
        /// </summary>
        bool OnRemoveCard(string alertId, SDUIComponentId sduiRootId);
        bool OnRemoveAlert(string alertId);
        bool OnApplyAlternative(string alertId, int alternativeIndex);
        bool OnOpenLearnMore(string alertId);

        bool OnErrorReported(
            string alertId,
            string errorMessage
        );

        bool OnOpenLink(string url);
    }
}
