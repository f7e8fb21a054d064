// The example that plays the installer engine's part for the installer UI (059). It makes the
// stand-in engine (stubs/Burn) with this program's command line and the bundle's one package,
// "Elvera", whose features are the Word and Outlook add-ins; the engine loads the UI that App.config
// names and runs it until it quits. Engine switches, as Burn reads them: /uninstall, /repair,
// /layout, /quiet (or /silent, /q) and /passive; the rest is the installer UI's command line.
using System;
using System.Collections.Generic;
using Burn;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace ElveraSetup
{
    public static class Program
    {
        private static int Main(string[] args) => CreateEngine(args).Run();

        public static BurnEngine CreateEngine(string[] args)
        {
            var action = LaunchAction.Install;
            var display = Display.Full;
            var commandLine = new List<string>();
            foreach (var arg in args)
            {
                switch (arg.ToLowerInvariant())
                {
                    case "/uninstall": action = LaunchAction.Uninstall; break;
                    case "/repair": action = LaunchAction.Repair; break;
                    case "/layout": action = LaunchAction.Layout; break;
                    case "/quiet": case "/silent": case "/q": display = Display.None; break;
                    case "/passive": display = Display.Passive; break;
                    default: commandLine.Add(arg.Contains(" ") ? $"\"{arg}\"" : arg); break;
                }
            }
            return new BurnEngine(action, display, string.Join(" ", commandLine), Console.Out, new BurnPackage("Elvera", "Word", "Outlook"));
        }
    }
}
