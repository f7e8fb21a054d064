/*
 * Contract for a text transformation: Apply takes an input string and returns a string.
 */
namespace Elvera.AddIn.Model.MultiRangeAlerts
{
    public interface IAlternativeTextTransformer
    {
        string Apply(string inputText);
    }
}
