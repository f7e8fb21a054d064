/*
 * Shows an upgrade page tailored to the survey role. The role may be null: the page gets it
 * unchanged, and the metric tracks it as Other. Next goes to the closing page.
 */
using Elvera.Desktop.Core.Onboarding;
using Elvera.Desktop.UI.Onboarding.Converters;

namespace Elvera.Desktop.UI.Onboarding.Controller.States
{
    public class PersonalizedPlansState : State
    {
        private readonly UserRole? _userRole;

        public PersonalizedPlansState(OnboardingContext context, UserRole? userRole)
            : base(context)
        {
            _userRole = userRole;
        }

        public override State OnStateEnter()
        {
            Context.OnboardingViewModel.SetPersonalizedPlansPage(_userRole);
            Context.BusinessMetricTracker.OnboardingPersonalizedUpgradeShow(TrackingConverter.RoleVariantConverter(_userRole));

            return null;
        }

        public override State OnNext()
        {
            return new ThatsItState(Context);
        }

        /// <summary>
        /// Only a successful upgrade brings the window forward and moves on to the closing page. A
        /// false result returns null and leaves this page shown.
        /// </summary>
        public override State OnPremiumUpgrade(bool isPremium)
        {
            if (isPremium)
            {
                Context.OnboardingViewModel.TrySetAsForegroundWindow();
                return new ThatsItState(Context);
            }

            return null;
        }
    }
}
