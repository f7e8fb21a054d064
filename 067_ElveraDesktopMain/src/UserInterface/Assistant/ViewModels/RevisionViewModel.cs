using Elvera.UI.Classic.RevisionPopup.Controls;
using Elvera.UI.Common.Utils.Commands;

namespace Elvera.Desktop.Main.UserInterface.Assistant.ViewModels
{
    /// <summary>
    /// The assistant's card area: the transition its view plays to the next card, and whether one
    /// is playing.
    /// </summary>
    public class RevisionViewModel : ViewModelBase
    {
        private TransitionArgs _transitionArgs;
        private bool _isTransitionInProgress;

        public TransitionArgs TransitionArgs
        {
            get => _transitionArgs;
            private set => SetProperty(ref _transitionArgs, value);
        }

        public bool IsTransitionInProgress
        {
            get => _isTransitionInProgress;
            private set => SetProperty(ref _isTransitionInProgress, value);
        }

        public void SetTransitionStarted(TransitionArgs transitionArgs)
        {
            IsTransitionInProgress = true;
            TransitionArgs = transitionArgs;
        }

        public void SetTransitionFinished() => IsTransitionInProgress = false;
    }
}
