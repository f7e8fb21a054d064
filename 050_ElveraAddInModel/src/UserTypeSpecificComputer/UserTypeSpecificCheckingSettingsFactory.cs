/*
 * Builds the outcome-based checking settings for a user: a profile without an active subscription
 * is treated as freemium, and muted alerts follow the user's feature flag.
 */
using Elvera.AddIn.Interfaces;

namespace Elvera.AddIn.Model.UserTypeSpecificComputer
{
    public static class UserTypeSpecificCheckingSettingsFactory
    {
        public static IUserTypeSpecificCheckingSettings Create(IUserProfile userProfile, OfficeApplicationType applicationType)
        {
            return new UserTypeSpecificOutcomeSettings(
                !userProfile.UserProfileData.HasActiveSubscription,
                applicationType,
                userProfile.UserFeatures.IsMutedAlertsEnabled);
        }
    }
}
