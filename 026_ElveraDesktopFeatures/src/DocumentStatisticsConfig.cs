/*
 * Declares a config contract with one flag for alternative page counting, plus a Word
 * implementation whose shared default leaves it off.
 */
namespace Elvera.Desktop.Features;

public interface IDocumentStatisticsConfig
{
    bool AlternativePageCountCalculation { get; }
}

public class WordDocumentStatisticsConfig : IDocumentStatisticsConfig, IFeatureTreatmentConfig
{
    /// <summary>
    /// Typed as the interface, so callers see this shared instance's flag as read-only.
    /// </summary>
    public static IDocumentStatisticsConfig Default { get; } = new WordDocumentStatisticsConfig
    {
        AlternativePageCountCalculation = false
    };

    public bool AlternativePageCountCalculation { get; set; }
}
