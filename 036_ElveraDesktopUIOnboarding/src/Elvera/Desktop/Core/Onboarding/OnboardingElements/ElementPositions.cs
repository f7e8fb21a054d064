using System.Collections.Immutable;
using Elvera.Utils;

namespace Elvera.Desktop.Core.Onboarding.OnboardingElements
{
    /// <summary>
    /// Where the app's elements are on the screen, for the onboarding page to point at.
    /// </summary>
    public class ElementPositions
    {
        public ElementPositions(IImmutableDictionary<Element, Location<double>> positions)
        {
            Positions = positions;
        }

        public IImmutableDictionary<Element, Location<double>> Positions { get; }
    }
}
