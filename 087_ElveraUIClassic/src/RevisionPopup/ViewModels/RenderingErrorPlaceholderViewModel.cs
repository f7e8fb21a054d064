/*
 * Empty assistant card that only passes a hidden accept button style to its base class.
 */
using Elvera.UI.Classic.RevisionPopup.Enums;

namespace Elvera.UI.Classic.RevisionPopup.ViewModels {
    public class RenderingErrorPlaceholderViewModel : AssistantCardViewModel {
        public RenderingErrorPlaceholderViewModel()
            : base(AcceptButtonStyle.Hidden) {
        }
    }
}
