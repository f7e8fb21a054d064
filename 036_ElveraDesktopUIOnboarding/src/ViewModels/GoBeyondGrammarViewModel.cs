/*
 * Media-player page reported as assistantTutorial that points its video and preview at the
 * GoBeyondGrammar resources.
 */
using Elvera.Desktop.UI.Onboarding.MediaPlayer;

namespace Elvera.Desktop.UI.Onboarding.ViewModels
{
	public class GoBeyondGrammarViewModel : MediaPlayerOnboardingViewModel
	{
		public GoBeyondGrammarViewModel(IOnboardingViewModelListener listener) : base(listener, "assistantTutorial")
		{
			MediaResource = new MediaResource(
				"Resources/GoBeyondGrammar.mp4",
				"/Elvera;component/Resources/GoBeyondGrammar.png");
		}
	}
}
