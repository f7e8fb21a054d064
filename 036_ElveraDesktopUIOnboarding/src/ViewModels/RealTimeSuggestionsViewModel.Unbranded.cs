/*
 * Media-player page reported as basicTutorial that points its video and preview at the
 * RealTimeSuggestions resources.
 */
using Elvera.Desktop.UI.Onboarding.MediaPlayer;

namespace Elvera.Desktop.UI.Onboarding.ViewModels
{
    public class RealTimeSuggestionsViewModel : MediaPlayerOnboardingViewModel
	{
		public RealTimeSuggestionsViewModel(IOnboardingViewModelListener listener) : base(listener, "basicTutorial")
		{
			MediaResource = new MediaResource(
				"Resources/RealTimeSuggestions.mp4",
				"/Elvera;component/Resources/RealTimeSuggestions.png");
		}
	}
}
