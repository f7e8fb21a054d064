namespace Elvera.UI.Classic.RevisionPopup.ViewModels {
    using Elvera.UI.Classic.RevisionPopup.Enums;

    /// <summary>
    /// Base for two-sided cards; the starting side is set in the constructor and only this assembly
    /// can flip it afterwards.
    /// </summary>
    public class ModalCardViewModel : AssistantCardViewModel {
        public ModalCardViewModel(AcceptButtonStyle acceptStyle, ModalSide startingSide) : base(acceptStyle) {
            CurrentSide = startingSide;
        }

        public override bool IsModalCard
            => true;

        public override string AcceptText
            => Properties.Resources.Card_KTModal_AcceptButton_DefaultText;

        private ModalSide _currentSide;

        public ModalSide CurrentSide {
            get => _currentSide;
            internal set => SetProperty(ref _currentSide, value);
        }

        /// <summary>
        /// Returns a pair of booleans describing how the option clicked was processed.
        /// first element specifies whether the option was handled.
        /// second element specifies whether the card was switched due to the click.
        /// </summary>
        public virtual (bool, bool) OnModalOptionAccepted(string modalOption) {
            // Default reports every option as handled and the card as switched, so subclasses that
            // ignore options still count as processed.
            return (true, true);
        }
    }
}
