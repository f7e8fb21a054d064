using System.Windows.Input;
using Elvera.Common.Batteries.Events;
using Elvera.UI.Common.Utils.Commands;

namespace Elvera.UI.Classic.Common.AssistantHintCards.ViewModels {
    /// <summary>
    /// Base of the hint cards shown above the assistant's feed; a hint shows until the user has
    /// seen it and closes it.
    /// </summary>
    public abstract class AssistantHintViewModel : ViewModelBase {
        private bool _isVisible = true;
        private ICommand _acknowledgeCommand;

        public event Event HintViewed;

        public bool IsVisible {
            get => _isVisible;
            private set => SetProperty(ref _isVisible, value);
        }

        public ICommand AcknowledgeCommand => GetCommand(ref _acknowledgeCommand, AcknowledgeHintViewed);

        /// <summary>Invokes if hint is viewed by user.</summary>
        public virtual void AcknowledgeHintViewed() {
            IsVisible = false;
            HintViewed?.Invoke();
        }
    }
}
