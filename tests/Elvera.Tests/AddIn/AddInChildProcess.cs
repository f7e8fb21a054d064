using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace Elvera.Tests.AddIn
{
    /// <summary>
    /// Test helper: runs a public static method of this test assembly in a child process
    /// (tests/ChildProcessRunner under mono) whose registry is a folder of its own: Mono keeps the
    /// current user's under $HOME/.mono/registry and the local machine's under $MONO_REGISTRY_PATH.
    /// Fails with what the child printed when the method throws.
    /// </summary>
    static class AddInChildProcess
    {
        /// <summary>The tests that start child processes run by themselves, not beside the timed tests of other areas.</summary>
        public const string Collection = "AddIn child processes";

        public static string Run(Type type, string method)
        {
            var root = Path.Combine(Path.GetTempPath(), "elvera-addin-" + Guid.NewGuid().ToString("N"));
            var start = new ProcessStartInfo("mono",
                $"\"{Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ChildProcessRunner.exe")}\" {Path.GetFileName(type.Assembly.Location)} {type.FullName} {method}")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory,
            };
            start.EnvironmentVariables["HOME"] = Path.Combine(root, "home");
            start.EnvironmentVariables["MONO_REGISTRY_PATH"] = Path.Combine(root, "machine");
            try
            {
                using (var process = Process.Start(start))
                {
                    var output = process.StandardOutput.ReadToEndAsync();
                    if (!process.WaitForExit(120000))
                    {
                        process.Kill();
                        Assert.True(false, "the child process didn't finish");
                    }
                    Assert.True(process.ExitCode == 0, output.Result);
                    return output.Result;
                }
            }
            finally
            {
                if (Directory.Exists(root))
                {
                    Directory.Delete(root, true);
                }
            }
        }
    }

    [CollectionDefinition(AddInChildProcess.Collection, DisableParallelization = true)]
    public class AddInChildProcessCollection
    {
    }
}
