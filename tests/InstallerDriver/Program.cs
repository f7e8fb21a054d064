// Test helper: runs the installer UI's Model (059) on the stand-in engine, with the example's engine
// switches and package, for runs without a window. Mono cannot load ElveraBA itself (its MainWindow
// is a WPF window), so DriverBA plays the part of ElveraBA.Run for such a run: the model, detection,
// the dispatcher until the model ends the run, and the engine's quit with the model's result.
using System.Windows.Threading;
using Elvera.Bootstrapper.UI;
using Elvera.Logging;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using LogLevel = Microsoft.Tools.WindowsInstallerXml.Bootstrapper.LogLevel;

namespace InstallerDriver
{
    internal static class Program
    {
        private static int Main(string[] args)
        {
            var engine = ElveraSetup.Program.CreateEngine(args);
            var ba = engine.Load(new DriverBA());
            Logging.Init(_ => new FuncLogger((message, level) => ba.Engine.Log(LogLevel.Verbose, $"{level}: {message}")));
            return engine.Run(ba);
        }

        private class DriverBA : BootstrapperApplication
        {
            protected override void Run()
            {
                var model = new Model(this);
                Engine.Detect();
                Dispatcher.Run();
                Engine.Quit(model.Result);
            }
        }
    }
}
