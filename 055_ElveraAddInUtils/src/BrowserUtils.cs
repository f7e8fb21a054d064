using System;
using System.Diagnostics;
using System.IO;
using Microsoft.Win32;

namespace Elvera.AddIn.Utils
{
    /// <summary>
    /// Internet Explorer, whose engine the add-in's sign-in windows (WebBrowser controls) use: its
    /// version, and the emulation setting that makes the controls of this process render as IE11.
    /// </summary>
    public static class BrowserUtils
    {
        private const string InternetExplorerKey = @"SOFTWARE\Microsoft\Internet Explorer";
        private const string BrowserEmulationKey = @"SOFTWARE\Microsoft\Internet Explorer\Main\FeatureControl\FEATURE_BROWSER_EMULATION";
        private const int InternetExplorer11Mode = 11001;

        /// <summary>The major version of the installed Internet Explorer; 0 when none is found.</summary>
        public static int GetBrowserVersion()
        {
            using (var key = Registry.LocalMachine.OpenSubKey(InternetExplorerKey))
            {
                // IE10 and later keep their version in svcVersion; Version then reads 9.10/9.11.
                var version = key?.GetValue("svcVersion") as string ?? key?.GetValue("Version") as string;
                return version != null && Version.TryParse(version, out var parsed) ? parsed.Major : 0;
            }
        }

        /// <summary>
        /// Makes the WebBrowser controls of the process (this one unless named) render as IE11, for the
        /// current user or, with <paramref name="localMachine"/>, for all users.
        /// </summary>
        public static void SetWebBrowserVersionIE11(bool localMachine, string processName)
        {
            var exe = processName ?? Path.GetFileName(Process.GetCurrentProcess().MainModule.FileName);
            var hive = localMachine ? Registry.LocalMachine : Registry.CurrentUser;
            using (var key = hive.CreateSubKey(BrowserEmulationKey))
            {
                key.SetValue(exe, InternetExplorer11Mode, RegistryValueKind.DWord);
            }
        }
    }
}
