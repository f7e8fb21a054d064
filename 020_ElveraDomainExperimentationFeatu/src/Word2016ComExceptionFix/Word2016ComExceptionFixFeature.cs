/*
 * Builds a FeatureBase from the Word 2016 experiment passed to its constructor, and exposes it
 * through IWord2016ComExceptionFixFeatureFeature.
 */
using Elvera.Domain.Experimentation.Base.Features;

namespace Elvera.Domain.Experimentation.Features.Word2016ComExceptionFix
{
    public class Word2016ComExceptionFixFeature : FeatureBase, IWord2016ComExceptionFixFeatureFeature
    {
        public Word2016ComExceptionFixFeature(Word2016ComExceptionFixExperiment exp) : base(exp)
        {
        }
    }
}
