using Elvera.Domain.Experimentation.Base.Features;

namespace Elvera.Domain.Experimentation.Features.EditField
{
    public interface IImprovedDiffFeature : IFeature
    {
    }
}
