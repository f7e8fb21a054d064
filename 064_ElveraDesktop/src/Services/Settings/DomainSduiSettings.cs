/*
 * Exposes the desktop provider's SDUI feed flag through the domain ISduiSettings contract by
 * forwarding to it.
 */
using Elvera.Desktop.Features;
using Elvera.Domain.SDUI;

namespace Elvera.Desktop.Services.Settings
{
    /// <summary>
    /// Adapts desktop FeatureAvailabilityProvider to the Domain SDUI settings contract
    /// </summary>
    public class DomainSduiSettings : ISduiSettings
    {
        private readonly IFeatureAvailabilityProvider _featureAvailabilityProvider;

        public DomainSduiSettings(IFeatureAvailabilityProvider featureAvailabilityProvider)
        {
            _featureAvailabilityProvider = featureAvailabilityProvider;
        }

        /// <summary>
        /// Reads the provider on every access instead of caching, so whatever the provider reports
        /// at call time is returned.
        /// </summary>
        public bool IsSduiFeedEnabled => _featureAvailabilityProvider.IsSduiFeedEnabled;
    }
}
