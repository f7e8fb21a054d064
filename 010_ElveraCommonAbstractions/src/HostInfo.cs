namespace Elvera.Common.Abstractions
{
    /// <summary>
    /// The app the desktop client is attached to: its name and process id.
    /// </summary>
    public sealed record HostInfo(string Name, int ProcessId);
}
