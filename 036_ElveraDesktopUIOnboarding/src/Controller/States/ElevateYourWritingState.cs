/*
 * First content page of the native flow. On entry it shows the elevate-your-writing page and
 * records the welcome metric, and Next moves to real-time suggestions.
 */
using Elvera.Services.Auth.Data;

namespace Elvera.Desktop.UI.Onboarding.Controller.States
{
    public class ElevateYourWritingState : State
    {
        public ElevateYourWritingState(OnboardingContext context)
            : base(context)
        {
        }

        public override State OnStateEnter()
        {
            Context.OnboardingViewModel.SetElevateYourWritingPage();
            Context.BusinessMetricTracker.OnboardingWelcome();

            return null;
        }

        public override State OnNext()
        {
            return new RealTimeSuggestionsState(Context);
        }

        /// <summary>
        /// An anonymous identity returns null and keeps the page. A signed-in user brings the
        /// window forward, then goes to the role survey when the survey experiment is on, or to
        /// real-time suggestions otherwise.
        /// </summary>
        public override State OnIdentityChanged(UserInfo userInfo)
        {
            if (userInfo.IsAnonymous)
            {
                return null;
            }

            Context.OnboardingViewModel.TrySetAsForegroundWindow();

            if (Context.FeatureAvailabilityProvider.IsOnboardingSurveyExperimentEnabled)
            {
                return new PersonalizeSurveyRoleState(Context);
            }

            return new RealTimeSuggestionsState(Context);
        }
    }
}
