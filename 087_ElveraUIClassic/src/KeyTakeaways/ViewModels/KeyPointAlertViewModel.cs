/*
 * Drives a two-sided modal card for a text alert and tracks whether the user marked it as a key
 * point. Choosing a modal option parses the option text as a boolean and stores it. It then raises
 * Accepted with the alert and that flag, and turns the card to its back side. Pressing accept
 * raises Acknowledged with the alert and the current flag.
 */
namespace Elvera.UI.Classic.KeyTakeaways.ViewModels {
    using Elvera.Common.Batteries.Events;
    using Elvera.UI.Common.Utils;
    using Elvera.UI.Common.Utils.Commands;
    using RevisionPopup.Enums;
    using RevisionPopup.ViewModels;
    using Elvera.Domain.Models.Suggestions;

    public class KeyPointAlertViewModel : ModalCardViewModel {
        public KeyPointAlertViewModel(TextAlert alert,
            string currentText,
            bool isKeyPoint = false,
            ModalSide cardSide = ModalSide.Front) : base(AcceptButtonStyle.ModalCard, cardSide) {
            _currentText = currentText;
            _isKeyPoint = isKeyPoint;
            Model = alert;
        }

        /// <summary>
        /// Recomputed on every read from the text given at construction and the alert's highlight
        /// text.
        /// </summary>
        public string KeyPointText => ContextHelper.GetKeyPointContext(_currentText, Model.Fields.HighlightText);

        public event Event<RenderableAlert, bool> Acknowledged;

        public event Event<RenderableAlert, bool> Accepted;

        public bool IsKeyPoint {
            get => _isKeyPoint;
            set => SetProperty(ref _isKeyPoint, value);
        }

        [ComputedProperty(nameof(CurrentSide))]
        public bool IsFrontSideVisible => CurrentSide == ModalSide.Front;

        public TextAlert Model { get; }

        public override (bool, bool) OnModalOptionAccepted(string modalOption) {
            // On failed parsing checkedState is false, so any text other than "true" or "false"
            // (case ignored) clears the key-point flag.
            bool.TryParse(modalOption, out var checkedState);

            IsKeyPoint = checkedState;

            Accepted?.Invoke(RenderableAlert.TextAlert(Model), _isKeyPoint);
            CurrentSide = ModalSide.Back;

            // Reports the option as handled and the card as switched.
            return (true, true);
        }

        public override void OnAccepted() {
            Acknowledged?.Invoke(RenderableAlert.TextAlert(Model), _isKeyPoint);
        }

        private readonly string _currentText;

        private bool _isKeyPoint;
    }
}
