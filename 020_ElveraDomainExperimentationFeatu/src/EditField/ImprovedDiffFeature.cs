/*
 * Implements IImprovedDiffFeature through FeatureBase, handing the base a one-element array that
 * holds the injected ImprovedDiffExperiment.
 */
using Elvera.Domain.Experimentation.Base.Features;

namespace Elvera.Domain.Experimentation.Features.EditField
{
    public class ImprovedDiffFeature : FeatureBase, IImprovedDiffFeature
    {
        public ImprovedDiffFeature(ImprovedDiffExperiment experiment) : base(new[] { experiment })
        {
        }
    }
}
