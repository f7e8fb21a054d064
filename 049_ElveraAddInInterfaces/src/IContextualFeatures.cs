/*
 * Carries context-dependent feature flags, of which only IsToneDetector is defined.
 */
namespace Elvera.AddIn.Interfaces
{
    public interface IContextualFeatures
    {
        bool IsToneDetector { get; }
    }
}
