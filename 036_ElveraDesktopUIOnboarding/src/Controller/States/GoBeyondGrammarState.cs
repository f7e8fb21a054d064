/*
 * Shows the go-beyond-grammar page and records the assistance tutorial metric on entry.
 */
namespace Elvera.Desktop.UI.Onboarding.Controller.States
{
    public class GoBeyondGrammarState : State
    {
        public GoBeyondGrammarState(OnboardingContext context)
            : base(context)
        {
        }

        public override State OnStateEnter()
        {
            Context.OnboardingViewModel.SetGoBeyondGrammarPage();
            Context.BusinessMetricTracker.OnboardingAssistanceTutorial();

            return null;
        }

        /// <summary>
        /// Next goes to the upgrade card page when the premium controller asks for one. Otherwise
        /// it goes straight to the closing page.
        /// </summary>
        public override State OnNext()
        {
            return Context.PremiumController.ShouldShowUpgradeCard()
                ? new PremiumUpgradeState(Context)
                : (State)new ThatsItState(Context);
        }
    }
}
