using System;
using System.Diagnostics;
using Elvera.AddIn.Interfaces;
using Elvera.Logging;

namespace Elvera.AddIn.Connect
{
    /// <summary>Opens pages in the user's browser and Windows' Internet Options.</summary>
    public class PlatformService : IPlatformService
    {
        private readonly ILoggerEx log;

        public PlatformService(ILoggerEx log)
        {
            this.log = log;
        }

        public void OpenUrlInBrowser(string url)
        {
            log.Debug("Opening in the browser: " + url);
            Process.Start(new ProcessStartInfo(url) { UseShellExecute = true });
        }

        public void OpenUrlInBrowser(Uri uri)
        {
            OpenUrlInBrowser(uri.AbsoluteUri);
        }

        /// <summary>Windows' Internet Options, where the proxy is set.</summary>
        public void OpenInternetOptions()
        {
            Process.Start(new ProcessStartInfo("rundll32.exe", "shell32.dll,Control_RunDLL inetcpl.cpl,,4") { UseShellExecute = true });
        }
    }
}
