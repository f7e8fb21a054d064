using Elvera.Domain.Experimentation.Base.Features;

namespace Elvera.Domain.Experimentation.Features.IgnoreFirstGeomChangeIA2
{
    public interface IIgnoreFirstGeomChangeIA2Feature : IFeature
    {
    }
}
