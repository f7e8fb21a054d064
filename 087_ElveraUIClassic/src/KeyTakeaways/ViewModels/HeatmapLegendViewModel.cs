/*
 * Remembers that an inline popup was closed. Once the close command runs, IsSuppressed becomes
 * true and nothing here resets it.
 */
using Elvera.UI.Classic.InlineCard.ViewModels;

namespace Elvera.UI.Classic.KeyTakeaways.ViewModels {
    public class HeatmapLegendViewModel : InlinePopupViewModel {
        public HeatmapLegendViewModel() {
            IsSuppressed = false;
        }

        public bool IsSuppressed { get; private set; }

        protected override void CloseCommandExecute() {
            base.CloseCommandExecute();
            // This is set after the base close logic runs and raises no change notification.
            IsSuppressed = true;
        }
    }
}
