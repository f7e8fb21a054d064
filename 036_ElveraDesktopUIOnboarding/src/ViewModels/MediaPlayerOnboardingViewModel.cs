/*
 * Base for onboarding pages that play a video: subclasses set MediaResource in their constructor,
 * ReplayCommand toggles ReplayTrigger for the view to watch, and the close button is Light.
 */
using System.Windows.Input;
using Elvera.Desktop.UI.Onboarding.MediaPlayer;

namespace Elvera.Desktop.UI.Onboarding.ViewModels
{
	public abstract class MediaPlayerOnboardingViewModel : PageOnboardingViewModel
	{
		protected MediaPlayerOnboardingViewModel(IOnboardingViewModelListener listener, string name) : base(listener, name)
		{
		}

		public MediaResource MediaResource { get; protected set; }

		private bool _replayTrigger;

		public bool ReplayTrigger
		{
			get => _replayTrigger;
			set => this.SetProperty(ref _replayTrigger, value);
		}

		private ICommand _replayCommand;

		public ICommand ReplayCommand => GetCommand(ref _replayCommand, ReplayExecute);

		public override CloseButtonStyle CloseButtonStyle => CloseButtonStyle.Light;

		private void ReplayExecute()
		{
			// Toggling rather than setting true makes each press a real change of value, so every
			// replay is visible to a watcher.
			ReplayTrigger = !ReplayTrigger;
		}
	}
}
