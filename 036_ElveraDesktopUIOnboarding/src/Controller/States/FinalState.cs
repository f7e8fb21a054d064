/*
 * Final state, whose Next returns null instead of a further state.
 */
namespace Elvera.Desktop.UI.Onboarding.Controller.States
{
    public class FinalState : State
    {
        public FinalState(OnboardingContext context)
            : base(context)
        {
        }

        public override State OnNext()
        {
            return null;
        }
    }
}
