/*
 * Gives the running executable's full path behind an interface, so the cleanup can run against a
 * substitute.
 */
using System.Diagnostics;

namespace Elvera.Desktop.Services.ApplicationUpdateFileManagement
{
    public interface ICurrentProcessInfo
    {
        string GetExeFullPath();
    }

    public class CurrentProcessInfo : ICurrentProcessInfo
    {
        public string GetExeFullPath() => Process.GetCurrentProcess().MainModule.FileName;
    }
}
