using System;
using Elvera.AddIn.Interfaces.Diagnostics;

namespace Elvera.AddIn.Utils.Diagnostics
{
    /// <summary>The Windows version, with the name its users know it by.</summary>
    public class OSVersionInfo : IOSVersionInfo
    {
        public OSVersionInfo(OperatingSystem os)
        {
            Version = os.Version;
            VersionString = os.VersionString;
            ServicePack = os.ServicePack;
        }

        public Version Version { get; }

        public string VersionString { get; }

        public string ServicePack { get; }

        public string FriendlyOsVersionString
        {
            get
            {
                var name = Version.Major == 10 ? (Version.Build >= 22000 ? "Windows 11" : "Windows 10")
                    : Version.Major == 6 && Version.Minor == 3 ? "Windows 8.1"
                    : Version.Major == 6 && Version.Minor == 2 ? "Windows 8"
                    : Version.Major == 6 && Version.Minor == 1 ? "Windows 7"
                    : Version.Major == 6 && Version.Minor == 0 ? "Windows Vista"
                    : VersionString;
                return string.IsNullOrEmpty(ServicePack) ? name : name + " " + ServicePack;
            }
        }
    }
}
