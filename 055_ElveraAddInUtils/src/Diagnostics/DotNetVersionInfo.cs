using Microsoft.Win32;

namespace Elvera.AddIn.Utils.Diagnostics
{
    /// <summary>The installed .NET Framework 4.x, by the release number it registers.</summary>
    public class DotNetVersionInfo
    {
        public DotNetVersionInfo(string versionString, int releaseNumber)
        {
            VersionString = versionString;
            ReleaseNumber = releaseNumber;
        }

        public string VersionString { get; }

        public int ReleaseNumber { get; }

        public static DotNetVersionInfo Installed()
        {
            using (var key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\NET Framework Setup\NDP\v4\Full"))
            {
                var release = key?.GetValue("Release") as int? ?? 0;
                return new DotNetVersionInfo(key?.GetValue("Version") as string ?? System.Environment.Version.ToString(), release);
            }
        }
    }
}
