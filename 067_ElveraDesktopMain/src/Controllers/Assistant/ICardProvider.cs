using Elvera.Desktop.Main.Utils;
using Elvera.UI.Common.Interfaces;

namespace Elvera.Desktop.Main.Controllers.Assistant
{
    /// <summary>
    /// Builds the view of an assistant card: its content, header and footer.
    /// </summary>
    internal interface ICardProvider
    {
        ICard GetCardUI(AssistantCardDeck deck, AssistantCard assistantCard);

        void OnStop();

        void CancelHidingNoAlertsCard();
    }
}
