namespace Elvera.Domain.Experimentation.Base.Configurations
{
    /// <summary>
    /// The configuration of an experiment's treatment, with the values that hold when it has none.
    /// </summary>
    public interface IExperimentConfiguration<T>
    {
        T GetDefaultConfiguration();
    }
}
