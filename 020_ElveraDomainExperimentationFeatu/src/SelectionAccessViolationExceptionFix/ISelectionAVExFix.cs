using Elvera.Domain.Experimentation.Base.Features;

namespace Elvera.Domain.Experimentation.Features.SelectionAccessViolationExceptionFix
{
    public interface ISelectionAVExFix : IFeature
    {
    }
}
