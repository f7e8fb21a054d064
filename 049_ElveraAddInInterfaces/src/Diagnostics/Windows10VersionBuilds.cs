/*
 * Values ascend with release, so an int build compared against members tests for a minimum
 * release.
 */
namespace Elvera.AddIn.Interfaces.Diagnostics {
    public enum Windows10VersionBuilds {
        V1607 = 14393,
        V1703 = 15063,
        V1709 = 16299,
        V1803 = 17134,
        V1809 = 17763
    }
}
