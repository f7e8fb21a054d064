/*
 * Hands out the IDocumentSpecificTrackingClient that document events are reported to.
 */
namespace Elvera.AddIn.Interfaces
{
    public interface IDocumentTrackingProvider
    {
        IDocumentSpecificTrackingClient GetTracking();
    }
}
