namespace Elvera.Desktop.Features;

/// <summary>
/// Marks the settings class of a feature's experiment treatment.
/// </summary>
public interface IFeatureTreatmentConfig
{
}
