/*
 * Groups the native view model, metric tracker, premium controller and feature flags into one
 * read-only object. OnboardingController builds it once, and the states pass it along to the next
 * state, so the states reach these services only through it.
 */
using Elvera.Desktop.Core;
using Elvera.Desktop.Features;
using Elvera.Desktop.Gnar;
using Elvera.Desktop.UI.Onboarding.ViewModels;
using Elvera.Services.Premium;

namespace Elvera.Desktop.UI.Onboarding.Controller
{
    public class OnboardingContext
    {
        public OnboardingContext(
            OnboardingViewModel onboardingViewModel,
            IBusinessMetricTracker businessMetricTracker,
            IPremiumController premiumController,
            IFeatureAvailabilityProvider featureAvailabilityProvider)
        {
            OnboardingViewModel = onboardingViewModel;
            BusinessMetricTracker = businessMetricTracker;
            PremiumController = premiumController;
            FeatureAvailabilityProvider = featureAvailabilityProvider;
        }

        /// <summary>
        /// The states change the page through this view model instead of talking to the presenter.
        /// </summary>
        public OnboardingViewModel OnboardingViewModel { get; }

        public IBusinessMetricTracker BusinessMetricTracker { get; }

        public IPremiumController PremiumController { get; }

        public IFeatureAvailabilityProvider FeatureAvailabilityProvider { get; }
    }
}
