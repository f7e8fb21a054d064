using Elvera.Domain.Models.Suggestions;
using Elvera.UI.Common.Utils.Commands;

namespace Elvera.Desktop.Main.UserInterface.FloatingButton
{
    /// <summary>
    /// The G button at the attached field's corner: the count of alerts it shows, and whether it
    /// shows the tone found instead.
    /// </summary>
    public class ActiveGButtonViewModel : ViewModelBase
    {
        private AlertCounts _alertCounts = AlertCounts.Empty;
        private bool _isEmotionDetectedState;

        public AlertCounts AlertCounts
        {
            get => _alertCounts;
            set => SetProperty(ref _alertCounts, value);
        }

        public bool IsEmotionDetectedState
        {
            get => _isEmotionDetectedState;
            set => SetProperty(ref _isEmotionDetectedState, value);
        }
    }
}
