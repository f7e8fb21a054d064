/*
 * Upgrade page of the onboarding. It sets a video and an image as its media, shows fixed lists of
 * free and premium traits beside a body text filled with the product name, and forwards the
 * upgrade click to the listener.
 */
using System.Collections.Generic;
using System.Windows.Input;
using Elvera.Branding;
using Elvera.Desktop.UI.Onboarding.MediaPlayer;
using Elvera.Desktop.UI.Onboarding.Properties;
using Elvera.UI.Common.Utils.Commands;
using LanguageExt;

namespace Elvera.Desktop.UI.Onboarding.ViewModels
{
    public class PremiumUpgradeViewModel : MediaPlayerOnboardingViewModel
    {
        /// <summary>
        /// Static and fixed, so every instance binds to the same arrays, exposed to the view as
        /// enumerables.
        /// </summary>
        private static readonly IEnumerable<string> _freeTraits = new[]
        {
            "Grammar",
            "Spelling",
            "Readability",
            "Conciseness",
        };

        private static readonly IEnumerable<string> _premiumTraits = new[]
        {
            "Tone adjustments",
            "Plagiarism detection",
            "Word choice",
            "Formality level",
            "Fluency",
        };

        private ICommand _upgradeCommand;

        public PremiumUpgradeViewModel(
            IOnboardingViewModelListener listener,
            IBrandingChangeNotifier brandingChangeNotifier) : base(listener, "upgradeToPremium", brandingChangeNotifier)
        {
            MediaResource = new MediaResource(
                "Resources/PremiumUpgrade.mp4",
                "/Elvera.Desktop.UI.Onboarding;component/Resources/PremiumUpgrade.png");
        }

        public string BodyText => string.Format(Resources.Onboarding_PremiumUpgrade_Body, Brand.ProductName);

        public ICommand UpgradeCommand => GetCommand(ref _upgradeCommand, Upgrade);

        public IEnumerable<string> FreeTraitsList => _freeTraits;

        public IEnumerable<string> PremiumTraits => _premiumTraits;

        /// <summary>
        /// BodyText is the only brand-dependent member here, so it is the one refreshed.
        /// </summary>
        protected override void OnBrandChanged(IBrand brand) => NotifyPropertyChanged(nameof(BodyText));

        /// <summary>
        /// No value is given for the listener's optional flag; Option None is sent.
        /// </summary>
        private void Upgrade() => Listener?.OnUpgrade(Option<bool>.None);
    }
}
