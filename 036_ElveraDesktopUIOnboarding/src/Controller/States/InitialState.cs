/*
 * Start state of the machine. OnStart moves to the elevate-your-writing page, and Next before
 * start returns null.
 */
namespace Elvera.Desktop.UI.Onboarding.Controller.States
{
    public class InitialState : State
    {
        public InitialState(OnboardingContext context)
            : base(context)
        {
        }

        public override State OnNext()
        {
            return null;
        }

        public override State OnStart()
        {
            return new ElevateYourWritingState(Context);
        }
    }
}
