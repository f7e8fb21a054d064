/*
 * Tutorial page that sets its video and image and shows a body text with the product name,
 * refreshed when the brand changes; it reports itself as basicTutorial.
 */
using Elvera.Branding;
using Elvera.Desktop.UI.Onboarding.MediaPlayer;
using Elvera.Desktop.UI.Onboarding.Properties;

namespace Elvera.Desktop.UI.Onboarding.ViewModels
{
    public class RealTimeSuggestionsViewModel : MediaPlayerOnboardingViewModel
    {
        public RealTimeSuggestionsViewModel(IOnboardingViewModelListener listener, IBrandingChangeNotifier brandingChangeNotifier) : base(listener, "basicTutorial", brandingChangeNotifier)
        {
            MediaResource = new MediaResource(
                "Resources/RealTimeSuggestions.mp4",
                "/Elvera.Desktop.UI.Onboarding;component/Resources/RealTimeSuggestions.png");
        }

        public string BodyText => string.Format(Resources.Onboarding_RealTimeSuggestions_Body, Brand.ProductName);

        protected override void OnBrandChanged(IBrand brand) => NotifyPropertyChanged(nameof(BodyText));
    }
}
