using System.Windows.Input;
using Elvera.Common.Batteries.Events;
using Elvera.Desktop.Gnar;
using Elvera.Domain.Models.Suggestions;
using Elvera.UI.Common.Utils.Commands;

namespace Elvera.Desktop.Main.UserInterface.FloatingButton
{
    /// <summary>
    /// The G button at the attached field's corner: the count of alerts it shows, and whether it
    /// shows the tone found instead. Its click opens the assistant (the tone card while it shows the
    /// tone); beside it, the AI writing button and the choice to turn the assistant off here.
    /// </summary>
    public class ActiveGButtonViewModel : ViewModelBase
    {
        private AlertCounts _alertCounts = AlertCounts.Empty;
        private bool _isEmotionDetectedState;
        private ICommand _clickCommand;
        private ICommand _cheetahCommand;
        private ICommand _disableCommand;

        public event Event Clicked;

        public event Event EmotionClicked;

        public event Event CheetahClicked;

        public event Event DisableClicked;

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

        /// <summary>
        /// What a click opens from: the button showing its alert count, or the bare button.
        /// </summary>
        public AssistantShowSource ShowSource =>
            AlertCounts.Total > 0 ? AssistantShowSource.GButtonAlertCount : AssistantShowSource.GButton;

        public ICommand ClickCommand => GetCommand(ref _clickCommand, () =>
        {
            if (IsEmotionDetectedState)
            {
                EmotionClicked?.Invoke();
            }
            else
            {
                Clicked?.Invoke();
            }
        });

        public ICommand CheetahCommand => GetCommand(ref _cheetahCommand, () => CheetahClicked?.Invoke());

        public ICommand DisableCommand => GetCommand(ref _disableCommand, () => DisableClicked?.Invoke());
    }
}
