using Elvera.Domain.Experimentation.Base.Features;

namespace Elvera.Domain.Experimentation.Features.SlackScrollingWorkaround
{
    public interface ISlackScrollingWorkaroundFeature : IFeature
    {
    }
}
