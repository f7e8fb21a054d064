// Stand-in for the WiX installer engine (Burn), a host this machine lacks. It loads the bootstrapper
// application named by the program's configuration through BootstrapperCore's factory, as Burn's
// managed host does (or takes one handed to it), and plays the engine's side of IBootstrapperEngine:
// Detect, Plan and Apply are queued to the engine's thread and call the application back with the
// detect, plan and apply events.
// Packages are MSI-like: each one's registration (its installed features) is the stand-in's own key
// HKLM\SOFTWARE\Burn\Packages\<id>; Apply creates the InstallFolder variable's folder and writes or
// removes that key.
// Log lines, the application's and the engine's, go to the given writer.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using Microsoft.Win32;

namespace Burn
{
    public class BurnEngine : IBootstrapperEngine
    {
        private const string RegistrationKey = @"SOFTWARE\Burn\Packages\";
        private const int ErrorCancelled = unchecked((int)0x800704C7);
        private const int ErrorFail = unchecked((int)0x80004005);

        private readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();
        private readonly ConcurrentDictionary<string, string> variables = new ConcurrentDictionary<string, string>();
        private readonly BurnPackage[] packages;
        private readonly TextWriter log;
        private Command command;
        private IBootstrapperApplication ba;
        private int exitCode;

        public BurnEngine(LaunchAction action, Display display, string commandLine, TextWriter log, params BurnPackage[] packages)
        {
            command = CreateCommand(action, display, commandLine);
            this.log = TextWriter.Synchronized(log);
            this.packages = packages;
        }

        /// <summary>The command Burn hands to the application; its fields are private to BootstrapperCore.</summary>
        public static Command CreateCommand(LaunchAction action, Display display, string commandLine)
        {
            object boxed = new Command();
            foreach (var (name, value) in new (string, object)[] { ("action", action), ("display", display), ("wzCommandLine", commandLine) })
            {
                typeof(Command).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(boxed, value);
            }
            return (Command)boxed;
        }

        /// <summary>Loads the application that the program's configuration names (BootstrapperCore's factory), runs it until it quits, and returns the exit code.</summary>
        public int Run() => Run(new BootstrapperApplicationFactory().Create(this, ref command));

        /// <summary>Hands this engine and its command to an application, as BootstrapperCore's factory does.</summary>
        public T Load<T>(T application) where T : BootstrapperApplication
        {
            var engine = Activator.CreateInstance(typeof(Engine), BindingFlags.Instance | BindingFlags.NonPublic, null, new object[] { this }, null);
            typeof(BootstrapperApplication).GetProperty("Engine").SetValue(application, engine);
            typeof(BootstrapperApplication).GetProperty("Command").SetValue(application, command);
            return application;
        }

        /// <summary>Starts the application, runs the queued engine work until Quit, and returns the exit code.</summary>
        public int Run(IBootstrapperApplication application)
        {
            ba = application;
            ba.OnStartup();
            foreach (var work in queue.GetConsumingEnumerable())
            {
                work();
            }
            ba.OnShutdown();
            return exitCode;
        }

        public void Detect(IntPtr hwndParent) => queue.Add(() =>
        {
            EngineLog("detect");
            ba.OnDetectBegin(false, packages.Length);
            foreach (var package in packages)
            {
                ba.OnDetectPackageBegin(package.Id);
                using (var key = Registry.LocalMachine.OpenSubKey(RegistrationKey + package.Id))
                {
                    package.State = key == null ? PackageState.Absent : PackageState.Present;
                    foreach (var feature in package.Features.Keys.ToList())
                    {
                        package.Features[feature] = key?.GetValue(feature) == null ? FeatureState.Absent : FeatureState.Local;
                        ba.OnDetectMsiFeature(package.Id, feature, package.Features[feature]);
                    }
                }
                EngineLog($"detected {package.Id}: {package.State}{Describe(package)}");
                ba.OnDetectPackageComplete(package.Id, 0, package.State);
            }
            ba.OnDetectComplete(0);
        });

        public void Plan(LaunchAction action) => queue.Add(() =>
        {
            EngineLog($"plan {action}");
            var status = ba.OnPlanBegin(packages.Length) == Result.Cancel ? ErrorCancelled : 0;
            foreach (var package in packages.Where(p => status == 0))
            {
                var requested = action == LaunchAction.Uninstall ? RequestState.Absent
                    : action == LaunchAction.Layout || action == LaunchAction.Cache ? RequestState.Cache
                    : action == LaunchAction.Repair ? RequestState.Repair
                    : RequestState.Present;
                ba.OnPlanPackageBegin(package.Id, ref requested);
                package.Requested = requested;
                foreach (var feature in package.Features.Keys.ToList())
                {
                    var state = requested == RequestState.Absent ? FeatureState.Absent : FeatureState.Local;
                    ba.OnPlanMsiFeature(package.Id, feature, ref state);
                    package.Features[feature] = state;
                }
                EngineLog($"planned {package.Id}: {requested}{Describe(package)}");
                var execute = requested == RequestState.Absent ? (package.State == PackageState.Present ? ActionState.Uninstall : ActionState.None)
                    : requested == RequestState.Cache ? ActionState.None
                    : package.State == PackageState.Present ? ActionState.Modify : ActionState.Install;
                ba.OnPlanPackageComplete(package.Id, 0, package.State, requested, execute, ActionState.None);
            }
            ba.OnPlanComplete(status);
        });

        public void Apply(IntPtr hwndParent) => queue.Add(() =>
        {
            EngineLog("apply");
            var status = ba.OnApplyBegin() == Result.Cancel ? ErrorCancelled : 0;
            ba.OnExecuteBegin(packages.Length);
            for (var i = 0; i < packages.Length && status == 0; i++)
            {
                ba.OnExecutePackageBegin(packages[i].Id, true);
                status = ba.OnExecuteProgress(packages[i].Id, 0, 100 * i / packages.Length) == Result.Cancel ? ErrorCancelled : Execute(packages[i]);
                ba.OnExecutePackageComplete(packages[i].Id, status, ApplyRestart.None, 0);
            }
            ba.OnExecuteComplete(status);
            EngineLog($"applied: 0x{status:X8}");
            ba.OnApplyComplete(status, ApplyRestart.None);
        });

        public void Quit(int dwExitCode) => queue.Add(() =>
        {
            EngineLog($"quit: {dwExitCode}");
            exitCode = dwExitCode;
            queue.CompleteAdding();
        });

        public void Log(LogLevel level, string wzMessage) => log.WriteLine($"[{level}] {wzMessage}");

        public void SetVariableString(string wzVariable, IntPtr wzValue) => variables[wzVariable] = Marshal.PtrToStringUni(wzValue);

        public void SetVariableNumeric(string wzVariable, long llValue) => variables[wzVariable] = llValue.ToString();

        public void GetPackageCount(out int pcPackages) => pcPackages = packages.Length;

        private int Execute(BurnPackage package)
        {
            try
            {
                if (package.Requested == RequestState.Absent)
                {
                    Registry.LocalMachine.DeleteSubKeyTree(RegistrationKey + package.Id, false);
                }
                else if (package.Requested == RequestState.Present || package.Requested == RequestState.Repair)
                {
                    if (variables.TryGetValue("InstallFolder", out var folder))
                    {
                        Directory.CreateDirectory(folder);
                    }
                    using (var key = Registry.LocalMachine.CreateSubKey(RegistrationKey + package.Id))
                    {
                        foreach (var feature in package.Features)
                        {
                            if (feature.Value == FeatureState.Local)
                                key.SetValue(feature.Key, 1);
                            else
                                key.DeleteValue(feature.Key, false);
                        }
                    }
                }
                return 0;
            }
            catch (Exception e)
            {
                EngineLog($"{package.Id} failed: {e.Message}");
                var status = Marshal.GetHRForException(e);
                return status < 0 ? status : ErrorFail;
            }
        }

        private static string Describe(BurnPackage package) => string.Concat(package.Features.Select(f => $", {f.Key}: {f.Value}"));

        private void EngineLog(string message) => log.WriteLine($"[engine] {message}");

        // The rest of the engine's interface: no caller in the installer UI.
        public void CloseSplashScreen() => throw new NotSupportedException();
        public int Elevate(IntPtr hwndParent) => throw new NotSupportedException();
        public int EscapeString(string wzIn, StringBuilder wzOut, ref int pcchOut) => throw new NotSupportedException();
        public void EvaluateCondition(string wzCondition, out bool pf) => throw new NotSupportedException();
        public int FormatString(string wzIn, StringBuilder wzOut, ref int pcchOut) => throw new NotSupportedException();
        public int GetVariableNumeric(string wzVariable, out long pllValue) => throw new NotSupportedException();
        public int GetVariableString(string wzVariable, IntPtr wzValue, ref int pcchValue) => throw new NotSupportedException();
        public int GetVariableVersion(string wzVariable, out long pqwValue) => throw new NotSupportedException();
        public void LaunchApprovedExe(IntPtr hwndParent, string wzApprovedExeForElevationId, string wzArguments, int dwWaitForInputIdleTimeout) => throw new NotSupportedException();
        public void SendEmbeddedError(int dwErrorCode, string wzMessage, int dwUIHint, out int pnResult) => throw new NotSupportedException();
        public void SendEmbeddedProgress(int dwProgressPercentage, int dwOverallProgressPercentage, out int pnResult) => throw new NotSupportedException();
        public void SetDownloadSource(string wzPackageOrContainerId, string wzPayloadId, string wzUrl, string wzUser, string wzPassword) => throw new NotSupportedException();
        public void SetLocalSource(string wzPackageOrContainerId, string wzPayloadId, string wzPath) => throw new NotSupportedException();
        public void SetUpdate(string wzLocalSource, string wzDownloadSource, long qwValue, UpdateHashType hashType, byte[] rgbHash, int cbHash) => throw new NotSupportedException();
        public void SetVariableVersion(string wzVariable, long qwValue) => throw new NotSupportedException();
    }
}
