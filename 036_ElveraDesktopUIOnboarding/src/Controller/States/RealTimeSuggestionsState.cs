/*
 * Shows the real-time suggestions page, records the basic tutorial event on entry, and moves on to
 * the go-beyond-grammar step.
 */
using Elvera.Desktop.UI.Onboarding.Controller.States;

namespace Elvera.Desktop.UI.Onboarding.Controller.States
{
	public class RealTimeSuggestionsState : State
	{
		public RealTimeSuggestionsState(OnboardingContext context) : base(context)
		{
		}

		public override State? OnStateEnter()
		{
			Context.OnboardingViewModel.SetRealTimeSuggestionsPage();
			Context.BusinessMetricTracker.OnboardingBasicTutorial();

			return default;
		}

		public override State OnNext()
		{
			return new GoBeyondGrammarState(Context);
		}
	}
}
