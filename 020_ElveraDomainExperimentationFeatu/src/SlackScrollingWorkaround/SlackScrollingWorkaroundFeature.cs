/*
 * Builds a FeatureBase from the scrolling-workaround experiment passed to its constructor, and
 * exposes it through ISlackScrollingWorkaroundFeature.
 */
using Elvera.Domain.Experimentation.Base.Features;

namespace Elvera.Domain.Experimentation.Features.SlackScrollingWorkaround
{
    public class SlackScrollingWorkaroundFeature : FeatureBase, ISlackScrollingWorkaroundFeature
    {
        public SlackScrollingWorkaroundFeature(SlackScrollingWorkaroundExperiment exp) : base(exp)
        {
        }
    }
}
