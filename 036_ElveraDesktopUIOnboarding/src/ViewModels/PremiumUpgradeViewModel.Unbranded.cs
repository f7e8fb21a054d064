/*
 * Media-player upgrade page reported as upgradeToPremium: it points at the PremiumUpgrade
 * resources, lists four free and five premium features from static lists shared by all instances,
 * and forwards UpgradeCommand to the listener. Its free list differs from the personalized plans
 * page, which shows three basic features.
 */
using System.Collections.Generic;
using System.Windows.Input;
using Elvera.Desktop.UI.Onboarding.MediaPlayer;

namespace Elvera.Desktop.UI.Onboarding.ViewModels
{
	public class PremiumUpgradeViewModel : MediaPlayerOnboardingViewModel
	{
		public PremiumUpgradeViewModel(IOnboardingViewModelListener listener) : base(listener, "upgradeToPremium")
		{
			MediaResource = new MediaResource(
                "Resources/PremiumUpgrade.mp4",
                "/Elvera;component/Resources/PremiumUpgrade.png");
		}

        private static readonly IEnumerable<string> _freeTraits = new List<string>()
        {
			"Grammar",
			"Spelling",
			"Readability",
			"Conciseness"
        };
        private static readonly IEnumerable<string> _premiumTraits = new List<string>()
        {
			"Tone adjustments",
			"Plagiarism detection",
			"Word choice",
			"Formality level",
			"Fluency"
        };

        private ICommand _upgradeCommand;

		public ICommand UpgradeCommand => GetCommand(ref _upgradeCommand, Upgrade);

        public IEnumerable<string> FreeTraitsList => _freeTraits;

        public IEnumerable<string> PremiumTraits => _premiumTraits; 

        /// <summary>
        /// A null listener makes the upgrade do nothing.
        /// </summary>
        private void Upgrade()
        {
            Listener?.OnUpgrade();
        }
	}
}
