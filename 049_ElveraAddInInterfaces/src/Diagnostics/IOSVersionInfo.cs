/*
 * OS version as a Version object, raw string, service pack and friendly display string.
 */
using System;

namespace Elvera.AddIn.Interfaces.Diagnostics {
    public interface IOSVersionInfo {
        Version Version { get; }
        string VersionString { get; }
        string ServicePack { get; }
        string FriendlyOsVersionString { get; }
    }
}
