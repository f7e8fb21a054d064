/*
 * Holds a heading and a description for an info card. SetCardDetails can replace both later, and
 * each change raises a notification through SetProperty. A null description falls back to a
 * resource text for improvement suggestions. Pressing accept raises Accepted.
 */
using Elvera.Common.Batteries.Events;
using Elvera.UI.Classic.RevisionPopup.Enums;
using Elvera.UI.Classic.RevisionPopup.ViewModels;

namespace Elvera.UI.Classic.KeyTakeaways.ViewModels {
    public class HeatmapInfoCardViewModel : AssistantCardViewModel {
        public event Event Accepted;

        private string _heading;
        private string _description;

        public HeatmapInfoCardViewModel(string heading, string currentDescription) : base(AcceptButtonStyle.InfoCard) {
            // The constructor writes the fields directly, bypassing SetProperty, so no change
            // notification fires for the initial values.
            _heading = heading;
            _description = GetDescription(currentDescription);
        }

        public string Heading {
            get => _heading;
            private set => SetProperty(ref _heading, value);
        }

        public string Description {
            get => _description;
            private set => SetProperty(ref _description, value);
        }

        public override string AcceptText => Properties.Resources.Card_HeatmapInfo_Accept_ButtonText;

        public override void OnAccepted() {
            Accepted?.Invoke();
        }

        public void SetCardDetails(string prediction, string description) {
            Heading = prediction;
            Description = GetDescription(description);
        }

        /// <summary>
        /// Only null maps to the resource default. An empty string is kept as it is.
        /// </summary>
        private string GetDescription(string newDescription) {
            return newDescription ?? Properties.Resources.Card_HeatmapInfo_ImprovementSuggestion;
        }
    }
}
