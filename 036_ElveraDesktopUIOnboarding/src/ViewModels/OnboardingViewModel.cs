/*
 * Hosts the onboarding window's current page. Each Set...Page method builds a fresh page view
 * model with the shared listener and brand notifier and places it in OnboardingContent, whose
 * SetProperty setter lets the bound view swap content. The order of pages is left to callers.
 */
using System;
using Elvera.Branding;
using Elvera.UI.Common.Utils.Commands;

namespace Elvera.Desktop.UI.Onboarding.ViewModels
{
    public class OnboardingViewModel : ViewModelBase
    {
        private readonly IOnboardingViewModelListener _listener;
        private readonly IBrandingChangeNotifier _brandingChangeNotifier;
        private ViewModelBase _onboardingContent;

        /// <summary>
        /// Raised by TrySetAsForegroundWindow; its bool result is not read here.
        /// </summary>
        public event Func<bool> TrySetForegroundWindow;

        public OnboardingViewModel(IOnboardingViewModelListener listener, IBrandingChangeNotifier brandingChangeNotifier)
        {
            _listener = listener;
            _brandingChangeNotifier = brandingChangeNotifier;
        }

        public ViewModelBase OnboardingContent
        {
            get => _onboardingContent;
            set => SetProperty(ref _onboardingContent, value);
        }

        public void SetElevateYourWritingPage()
        {
            // Every call creates a new instance, so page state does not carry over when a page is
            // shown again.
            OnboardingContent = new ElevateYourWritingViewModel(_listener, _brandingChangeNotifier);
        }

        public void SetRealTimeSuggestionsPage()
        {
            OnboardingContent = new RealTimeSuggestionsViewModel(_listener, _brandingChangeNotifier);
        }

        public void SetGoBeyondGrammarPage()
        {
            OnboardingContent = new GoBeyondGrammarViewModel(_listener, _brandingChangeNotifier);
        }

        public void SetPremiumUpgradePage()
        {
            OnboardingContent = new PremiumUpgradeViewModel(_listener, _brandingChangeNotifier);
        }

        public void SetThatsItPage()
        {
            OnboardingContent = new ThatsItViewModel(_listener, _brandingChangeNotifier);
        }

        public void TrySetAsForegroundWindow()
        {
            TrySetForegroundWindow?.Invoke();
        }
    }
}
