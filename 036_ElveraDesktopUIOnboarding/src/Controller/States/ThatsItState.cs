/*
 * Shows the closing page, records that onboarding is all set, and hands off to FinalState on next.
 */
using Elvera.Desktop.UI.Onboarding.Controller.States;

namespace Elvera.Desktop.UI.Onboarding.Controller.States
{
	public class ThatsItState : State
	{
		public ThatsItState(OnboardingContext context) : base(context)
		{
		}

		public override State? OnStateEnter()
		{
			Context.OnboardingViewModel.SetThatsItPage();
			Context.BusinessMetricTracker.OnboardingAllSet();

			return default;
		}

		public override State OnNext()
		{
			return new FinalState(Context);
		}
	}
}
