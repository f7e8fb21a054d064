/*
 * Counts free and premium alerts for one lens and serializes the counts as JSON.
 */
namespace Elvera.AddIn.Interfaces
{
    public interface IGroupedLensAlerts
    {
        string LensName { get; }
        int Free { get; }
        int Premium { get; }

        string ToJsonString();
    }
}
