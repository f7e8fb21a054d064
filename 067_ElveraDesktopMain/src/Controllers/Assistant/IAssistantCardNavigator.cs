namespace Elvera.Desktop.Main.Controllers.Assistant
{
    /// <summary>
    /// Moves the assistant between its cards; the card view tells it when a card's animation is
    /// over.
    /// </summary>
    public interface IAssistantCardNavigator
    {
        void OnTryGetNext();

        void OnTryGetPrevious();

        void OnTransitionOver();

        void OnGoBackFromSideCard();
    }
}
