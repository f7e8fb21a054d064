/*
 * Hosts the current onboarding page: each Set…Page method replaces OnboardingContent with a fresh
 * page view model sharing the one listener, so page state such as survey choices on those objects
 * does not carry over when a page is shown again. Which page comes next is decided by callers, not
 * here. TrySetAsForegroundWindow only raises TrySetForegroundWindow for a subscriber to act on,
 * and its bool result is discarded.
 */
using System;
using Elvera.Common.Batteries.Events;
using Elvera.Desktop.Core.Onboarding;
using Elvera.UI.Common.Utils.Commands;

namespace Elvera.Desktop.UI.Onboarding.ViewModels
{
    public class OnboardingViewModel : ViewModelBase
    {
		private readonly IOnboardingViewModelListener _listener;

		public OnboardingViewModel(IOnboardingViewModelListener listener)
		{
			_listener = listener;
		}

		private ViewModelBase _onboardingContent;

        public ViewModelBase OnboardingContent
        {
            get => _onboardingContent;
			set => SetProperty(ref _onboardingContent, value);
        }

		public event Func<bool> TrySetForegroundWindow;

		public void SetElevateYourWritingPage()
        {
			OnboardingContent = new ElevateYourWritingViewModel(_listener);
        }

        public void SetRealTimeSuggestionsPage()
        {
			OnboardingContent = new RealTimeSuggestionsViewModel(_listener);
        }

        public void SetGoBeyondGrammarPage()
        {
			OnboardingContent = new GoBeyondGrammarViewModel(_listener);
        }

        public void SetPremiumUpgradePage()
        {
			OnboardingContent = new PremiumUpgradeViewModel(_listener);
        }

        /// <summary>
        /// The role picked in the survey, or null when there is none, chooses the plan texts; the
        /// page falls back to the Other role for null.
        /// </summary>
        public void SetPersonalizedPlansPage(UserRole? userRole)
        {
            OnboardingContent = new PersonalizedPlansViewModel(_listener, userRole);
        }

        public void SetPersonalizeSurveyRolePage()
        {
            OnboardingContent = new PersonalizeSurveyRoleViewModel(_listener);
        }

        public void SetPersonalizeSurveyGoalsPage(UserRole? userRole)
        {
           OnboardingContent = new PersonalizeSurveyGoalsViewModel(_listener, userRole);
        }

        public void SetThatsItPage()
        {
			OnboardingContent = new ThatsItViewModel(_listener);
        }

		public void TrySetAsForegroundWindow()
		{
			TrySetForegroundWindow?.Invoke();
		}
	}
}
