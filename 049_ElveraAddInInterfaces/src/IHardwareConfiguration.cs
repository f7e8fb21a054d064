/*
 * Exposes machine identifiers as strings: machine GUID, device name and device key.
 */
namespace Elvera.AddIn.Interfaces
{
    public interface IHardwareConfiguration
    {
        string MachineGuid { get; }
        string DeviceName { get; }
        string DeviceKey { get; }
    }
}
