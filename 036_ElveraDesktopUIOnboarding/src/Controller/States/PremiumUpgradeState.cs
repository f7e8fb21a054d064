/*
 * Shows the premium upgrade page and moves to the closing step either on next or once an upgrade
 * reports premium.
 */
namespace Elvera.Desktop.UI.Onboarding.Controller.States
{
	public class PremiumUpgradeState : State
	{
		public PremiumUpgradeState(OnboardingContext context) : base(context)
		{
		}

		public override State? OnStateEnter()
		{
			Context.OnboardingViewModel.SetPremiumUpgradePage();

			return default;
		}

		public override State OnNext()
		{
			return new ThatsItState(Context);
		}

		public override State? OnPremiumUpgrade(bool isPremium)
		{
			if(isPremium)
			{
				Context.OnboardingViewModel.TrySetAsForegroundWindow();
				return new ThatsItState(Context);
			}

			// A non-premium result keeps the user on this page.
			return default;
		}
	}
}
