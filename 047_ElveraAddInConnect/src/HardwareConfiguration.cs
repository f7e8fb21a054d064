/*
 * Reads the machine GUID, machine name and hardware id hash once, when an instance is built, and
 * exposes the cached strings as read-only properties.
 */
using Elvera.AddIn.Interfaces;
using Elvera.AddIn.Utils;

namespace Elvera.AddIn.Connect
{
    public class HardwareConfiguration : IHardwareConfiguration
    {
        private readonly string machineGuid = HardwareHelper.GetMachineGuid();
        private readonly string deviceName = HardwareHelper.GetMachineName();
        private readonly string deviceKey = HardwareHelper.GetHardwareIdHash();

        public string MachineGuid => machineGuid;

        public string DeviceName => deviceName;

        public string DeviceKey => deviceKey;
    }
}
