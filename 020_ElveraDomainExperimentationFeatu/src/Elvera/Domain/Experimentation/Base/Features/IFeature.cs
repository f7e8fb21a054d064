namespace Elvera.Domain.Experimentation.Base.Features
{
    /// <summary>
    /// A feature switched on by the experiments behind it.
    /// </summary>
    public interface IFeature
    {
        bool EvaluateIsEnabled(bool peekOnly = false);
    }
}
