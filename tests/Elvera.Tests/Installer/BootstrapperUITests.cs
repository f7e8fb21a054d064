using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Burn;
using Elvera.Bootstrapper.UI.ViewModels;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using Xunit;

namespace Elvera.Tests.Installer
{
    /// <summary>
    /// The installer UI (059) on the stand-in engine. Runs go through tests/InstallerDriver in a child
    /// process whose registry (Mono's, under MONO_REGISTRY_PATH) is the test's own folder.
    /// </summary>
    public class BootstrapperUITests
    {
        [Fact]
        public void CommandLineSwitchesParseIntoTheirFields()
        {
            var all = Parse("/updatemode /detectmode /silentupdatemode /fastforallmode /WORD /autostart \"InstallFolder=Elvera App\" /uiid=a=b /unknown");
            Assert.True(all.IsUpdateMode && all.IsDetectMode && all.IsSilentUpdateMode && all.IsFastInstallForAllUsersMode && all.IsAutostartByDefault);
            Assert.Equal(Path.Combine(Environment.CurrentDirectory, "Elvera App"), all.InstallDirectory);
            Assert.Equal("a=b", all.InstallerIdentifier);
            Assert.Equal(MSOfficeProductInstall.OnlyWord, all.MSOfficeProductInstall);

            // Unknown switches, and the mode switches in another case, are ignored; no product switch means both.
            var none = Parse("/unknown /UPDATEMODE");
            Assert.False(none.IsUpdateMode || none.IsDetectMode || none.IsSilentUpdateMode || none.IsFastInstallForAllUsersMode || none.IsAutostartByDefault);
            Assert.Null(none.InstallDirectory);
            Assert.Equal(MSOfficeProductInstall.WordAndOutlook, none.MSOfficeProductInstall);
            Assert.Equal(MSOfficeProductInstall.OnlyOutlook, Parse("/Outlook").MSOfficeProductInstall);
            Assert.Equal(MSOfficeProductInstall.WordAndOutlook, Parse("/word /outlook").MSOfficeProductInstall);
        }

        [Fact]
        public void InstallPlansTheSelectedOfficeProductsAndUninstallPlansRemoval()
        {
            var folder = NewFolder();
            WriteInstallRoot(folder, @"software\microsoft\office\16.0\word\installroot");
            WriteInstallRoot(folder, @"software\wow6432node\microsoft\office\15.0\outlook\installroot");

            var word = Drive(folder, "/quiet", "/word");
            Assert.Contains("Office: Word v2016 x64", word);
            Assert.Contains("Office: Outlook v2013 x86", word);
            Assert.Contains("[engine] planned Elvera: Present, Word: Local, Outlook: Absent", word);
            Assert.Contains("[engine] planned Elvera: Present, Word: Absent, Outlook: Local", Drive(folder, "/quiet", "/outlook"));

            var uninstall = Drive(folder, "/quiet", "/uninstall");
            Assert.Contains("[engine] detected Elvera: Present, Word: Absent, Outlook: Local", uninstall);
            Assert.Contains("[engine] planned Elvera: Absent, Word: Absent, Outlook: Absent", uninstall);
            Directory.Delete(folder, true);
        }

        [Fact]
        public void SilentUpdateModeRunsDetectPlanAndApplyByItselfAndQuitsWithTheEnginesResult()
        {
            var folder = NewFolder();
            var file = Path.Combine(folder, "file");
            File.WriteAllText(file, "");

            // The engine's display stays Full: the mode alone keeps the run from waiting for the window.
            var log = Drive(folder, "/silentupdatemode", "InstallFolder=" + file);
            var steps = new[] { "[engine] detect", "[engine] plan Install", "[engine] apply", "[engine] applied: 0x80004005", "[engine] quit: -2147467259" }
                .Select(step => log.IndexOf(step, StringComparison.Ordinal)).ToArray();
            Assert.DoesNotContain(-1, steps);
            Assert.Equal(steps.OrderBy(i => i), steps);
            Directory.Delete(folder, true);
        }

        private static CommandLineArguments Parse(string commandLine) =>
            new CommandLineArguments(new BurnEngine(LaunchAction.Install, Display.Full, commandLine, TextWriter.Null).Load(new ProbeBA()));

        private static string NewFolder() => Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "elvera-installer-" + Guid.NewGuid().ToString("N"))).FullName;

        private static void WriteInstallRoot(string registry, string key)
        {
            var dir = Directory.CreateDirectory(Path.Combine(registry, "LocalMachine", key.Replace('\\', '/'))).FullName;
            File.WriteAllText(Path.Combine(dir, "values.xml"), "<values><value name=\"Path\" type=\"string\">C:\\Office\\</value></values>");
        }

        /// <summary>Runs the driver with the example's switches and the registry in <paramref name="registry"/>; returns its log.</summary>
        private static string Drive(string registry, params string[] args)
        {
            var driver = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "InstallerDriver.exe");
            var start = new ProcessStartInfo("mono", $"\"{driver}\" " + string.Join(" ", args.Select(a => $"\"{a}\"")))
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                WorkingDirectory = registry,
            };
            start.EnvironmentVariables["MONO_REGISTRY_PATH"] = registry;
            using (var process = Process.Start(start))
            {
                var log = process.StandardOutput.ReadToEndAsync();
                if (!process.WaitForExit(60000))
                {
                    process.Kill();
                    Assert.Fail("the driver did not quit");
                }
                return log.Result;
            }
        }

        private class ProbeBA : BootstrapperApplication
        {
            protected override void Run()
            {
            }
        }
    }
}
