/*
 * Combines the user's feature flags with facts about the host application to decide which
 * context-dependent features are on.
 */
namespace Elvera.AddIn.Model
{
    using Elvera.AddIn.Interfaces;
    using Elvera.Batteries;

    public class ContextualFeatures : IContextualFeatures
    {
        private readonly IUserFeatures userFeatures;
        private readonly IOfficeApplicationInfo applicationInfo;

        public ContextualFeatures(IUserFeatures userFeatures, IOfficeApplicationInfo applicationInfo)
        {
            this.userFeatures = userFeatures.CheckIfNull(nameof(userFeatures));
            this.applicationInfo = applicationInfo.CheckIfNull(nameof(applicationInfo));
        }

        /// <summary>
        /// &amp;&amp; binds tighter than ||, so internal users always get the tone detector, while
        /// other users need the flag enabled and IsOutlook true.
        /// </summary>
        public bool IsToneDetector => userFeatures.IsToneDetectorEnabled && applicationInfo.IsOutlook || userFeatures.IsInternalUser;
    }
}
