using Elvera.Domain.Experimentation.Base.Features;

namespace Elvera.Domain.Experimentation.Features.TeamsIgnoreSpellcheck
{
    public interface ITeamsIgnoreSpellcheckFeature : IFeature
    {
    }
}
