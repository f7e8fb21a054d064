using Elvera.Domain.Experimentation.Base.Features;

namespace Elvera.Domain.Experimentation.Features.Word2016ComExceptionFix
{
    public interface IWord2016ComExceptionFixFeatureFeature : IFeature
    {
    }
}
