/*
 * Holds a deck size fixed at construction for a card. When the card's accept button is pressed, it
 * raises DeckChanged with no arguments for listeners.
 */
using Elvera.Common.Batteries.Events;
using Elvera.UI.Classic.RevisionPopup.Enums;
using Elvera.UI.Classic.RevisionPopup.ViewModels;

namespace Elvera.UI.Classic.KeyTakeaways.ViewModels {
    public class BufferCardViewModel : AssistantCardViewModel {
        public BufferCardViewModel(int childDeckSize) : base(AcceptButtonStyle.BufferCard) {
            DeckSize = childDeckSize;
        }

        public override string AcceptText
            => Properties.Resources.Card_Buffer_AcceptButton_DefaultText;


        public override string AcceptToolTipText
            => Properties.Resources.Card_Buffer_AcceptButton_DefaultTooltip;

        public event Event DeckChanged;

        public int DeckSize { get; }

        /// <summary>
        /// Accepting only raises the event and leaves DeckSize alone, since that value is read-only
        /// after construction. Any reaction to the deck change happens in subscribers.
        /// </summary>
        public override void OnAccepted() {
            DeckChanged?.Invoke();
        }
    }
}
