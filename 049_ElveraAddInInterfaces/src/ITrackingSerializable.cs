/*
 * Implementers supply the name under which they appear in tracking data.
 */
namespace Elvera.AddIn.Interfaces {
    public interface ITrackingSerializable {
        string TrackingName { get; }
    }
}
