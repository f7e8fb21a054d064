using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Text;
using Elvera.AddIn.Interfaces;
using Elvera.AddIn.Interfaces.Diagnostics;
using Elvera.AddIn.Utils.Diagnostics;
using Elvera.AddIn.Utils.InstallationIntegrity;
using Elvera.Api.Interfaces;
using Microsoft.FSharp.Collections;
using Microsoft.Win32;

namespace Elvera.AddIn.Utils
{
    /// <summary>
    /// The report of the running add-in: the machine (Windows, .NET, displays, memory), the Office
    /// that hosts it, the add-ins installed beside it, how long it took to load and how stable the
    /// host has been, and whether its installation is intact. Connect makes it when it starts, with
    /// the host's details as they become known.
    /// </summary>
    public partial class DiagnosticHelper : IDiagnosticHelper
    {
        private readonly Func<Version> applicationVersion;
        private readonly Func<string> office6432Version;
        private readonly Func<string> applicationName;
        private readonly Func<OfficeApplicationType> applicationType;
        private readonly Lazy<IDisplaysInfo> displaysInfo;
        private readonly Lazy<IMonitoring> monitoring;

        public DiagnosticHelper(
            Func<Version> applicationVersion,
            Func<string> office6432Version,
            Func<string> applicationName,
            Func<OfficeApplicationType> applicationType,
            Func<int> addInLoadTime,
            DateTime? onConnectedCompleteDateTime)
        {
            this.applicationVersion = applicationVersion;
            this.office6432Version = office6432Version;
            this.applicationName = applicationName;
            this.applicationType = applicationType;
            displaysInfo = new Lazy<IDisplaysInfo>(() => new DisplaysInfo(OSVersion.Version));
            monitoring = new Lazy<IMonitoring>(() => new Monitoring(applicationName(), applicationVersion(), addInLoadTime, onConnectedCompleteDateTime));
        }

        public static IOSVersionInfo OSVersion { get; } = new OSVersionInfo(Environment.OSVersion);

        /// <summary>"64-bit" or "32-bit" Windows.</summary>
        public static string OsBitCapacity => Environment.Is64BitOperatingSystem ? "64-bit" : "32-bit";

        public static DotNetVersionInfo DotNetVersion { get; } = DotNetVersionInfo.Installed();

        public IDisplaysInfo DisplaysInfo => displaysInfo.Value;

        public IMonitoring Monitoring => monitoring.Value;

        public string GetSystemReport(PointF? ribbonIconDpi = null)
        {
            var report = new StringBuilder();
            report.AppendLine("System report:");
            report.AppendLine($" - OS: {OSVersion.FriendlyOsVersionString} {OsBitCapacity} ({OSVersion.VersionString})");
            report.AppendLine($" - .NET: {DotNetVersion.VersionString} (release {DotNetVersion.ReleaseNumber})");
            report.AppendLine($" - Office: {applicationName()} {applicationVersion()} {office6432Version()}");
            report.AppendLine($" - Office product: {DetailedOfficeInfo.FullProductInfoString}");
            if (ribbonIconDpi.HasValue)
            {
                report.AppendLine($" - Desktop DPI: {ribbonIconDpi.Value.X}x{ribbonIconDpi.Value.Y}");
            }

            foreach (var display in DisplaysInfo.DisplayInfos)
            {
                report.AppendLine($" - Display: {display.Resolution.Width}x{display.Resolution.Height} at {display.Dpi.X} DPI{(display.IsMain ? " (main)" : string.Empty)}");
            }

            return report.ToString();
        }

        public string GetMemoryReport()
        {
            using (var process = Process.GetCurrentProcess())
            {
                return "Memory report:" + Environment.NewLine
                       + $" - Working set: {process.WorkingSet64 / 1024 / 1024} MB" + Environment.NewLine
                       + $" - Private bytes: {process.PrivateMemorySize64 / 1024 / 1024} MB" + Environment.NewLine
                       + $" - Managed heap: {GC.GetTotalMemory(false) / 1024 / 1024} MB";
            }
        }

        public EnvironmentInfo GetEnvironmentInfo(IOfficeApplicationInfo app)
        {
            var ieVersion = InternetExplorerValue(Registry.LocalMachine, @"SOFTWARE\Microsoft\Internet Explorer", "svcVersion")
                            ?? InternetExplorerValue(Registry.LocalMachine, @"SOFTWARE\Microsoft\Internet Explorer", "Version");
            var process = AppDomain.CurrentDomain.FriendlyName;
            const string emulation = @"SOFTWARE\Microsoft\Internet Explorer\Main\FeatureControl\FEATURE_BROWSER_EMULATION";
            return new EnvironmentInfo(
                OSVersion.VersionString,
                OSVersion.FriendlyOsVersionString,
                BrowserUtils.GetBrowserVersion().ToString(),
                ieVersion ?? string.Empty,
                InternetExplorerValue(Registry.CurrentUser, emulation, process) ?? string.Empty,
                InternetExplorerValue(Registry.LocalMachine, emulation, process) ?? string.Empty,
                app?.ApplicationName ?? applicationName(),
                DetailedOfficeInfo.ProductName,
                DetailedOfficeInfo.BitCapacity,
                DetailedOfficeInfo.Guid,
                DetailedOfficeInfo.FileVersion.Match(v => v.ToString(), () => string.Empty),
                (app?.ApplicationVersion ?? applicationVersion()).ToString(),
                DotNetVersion.VersionString,
                DotNetVersion.ReleaseNumber,
                ListModule.OfSeq(GetInstalledAddins(app).Select(a => a.Name)));
        }

        /// <summary>The COM add-ins registered for the host, for the user and for the machine.</summary>
        public IReadOnlyList<IAddinInfo> GetInstalledAddins(IOfficeApplicationInfo app)
        {
            var host = (app?.ApplicationType ?? applicationType()).ToString();
            var path = $@"Software\Microsoft\Office\{host}\Addins";
            return new[] { Registry.CurrentUser, Registry.LocalMachine }
                .SelectMany(hive => ComAddins(hive, path))
                .ToList();
        }

        public string GetInstallationIntegrityReport()
        {
            var validators = new ValidatorsFactory();
            var results = validators.GetInstallationIntegrityValidatorList()
                .Concat(validators.GetUacAccessValidatorList())
                .Concat(validators.GetGpoAddinAccessValidatorList(applicationName(), applicationVersion()))
                .Concat(validators.GetDisplaySettingsValidatorList(applicationName(), applicationVersion(), DisplaysInfo))
                .Select(v => v.Validate().ToString());
            return "Installation integrity report:" + Environment.NewLine + string.Join(Environment.NewLine, results);
        }

        private static IEnumerable<IAddinInfo> ComAddins(RegistryKey hive, string path)
        {
            using (var addins = hive.OpenSubKey(path))
            {
                if (addins == null)
                {
                    return Enumerable.Empty<IAddinInfo>();
                }

                return addins.GetSubKeyNames().Select(progId =>
                {
                    using (var addin = addins.OpenSubKey(progId))
                    {
                        var loadBehavior = addin?.GetValue("LoadBehavior") as int? ?? 0;
                        return (IAddinInfo)new ComAddinInfo("COM", string.Empty, progId, addin?.GetValue("Description") as string ?? string.Empty, (loadBehavior & 1) != 0, 0);
                    }
                }).ToList();
            }
        }

        private static string InternetExplorerValue(RegistryKey hive, string path, string name)
        {
            using (var key = hive.OpenSubKey(path))
            {
                return key?.GetValue(name)?.ToString();
            }
        }
    }
}
