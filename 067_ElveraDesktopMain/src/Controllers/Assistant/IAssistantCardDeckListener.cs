namespace Elvera.Desktop.Main.Controllers.Assistant
{
    /// <summary>
    /// Told when a deck hands the cards over to another deck (null: to none).
    /// </summary>
    public interface IAssistantCardDeckListener
    {
        void OnDeckChange(AssistantCardDeck newDeck, bool isBackward);
    }
}
