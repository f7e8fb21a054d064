using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Xunit;

namespace Elvera.Tests.EnableElvera
{
    /// <summary>
    /// Test helper: a registry of its own for a child process. Mono keeps the registry in files: the
    /// current user's under $HOME/.mono/registry/CurrentUser, the local machine's under
    /// $MONO_REGISTRY_PATH/LocalMachine, one lower-cased folder per key with its values in values.xml.
    /// </summary>
    sealed class MonoRegistryFolder : IDisposable
    {
        readonly string root = Path.Combine(Path.GetTempPath(), "elvera-registry-" + Guid.NewGuid().ToString("N"));

        string KeyDir(string hive, string key) =>
            Path.Combine(hive == "HKCU" ? Path.Combine(root, "home", ".mono", "registry", "CurrentUser") : Path.Combine(root, "machine", "LocalMachine"),
                key.Replace('\\', '/').ToLowerInvariant());

        public void Set(string hive, string key, string name, object value)
        {
            var dir = KeyDir(hive, key);
            Directory.CreateDirectory(dir);
            var file = Path.Combine(dir, "values.xml");
            var values = File.Exists(file) ? XElement.Load(file) : new XElement("values");
            values.Add(new XElement("value", new XAttribute("name", name), new XAttribute("type", value is int ? "int" : "string"), value));
            File.WriteAllText(file, values.ToString());
        }

        public bool Exists(string hive, string key) => Directory.Exists(KeyDir(hive, key));

        public int? GetInt(string hive, string key, string name)
        {
            var file = Path.Combine(KeyDir(hive, key), "values.xml");
            var value = File.Exists(file) ? XElement.Load(file).Elements("value").FirstOrDefault(v => (string)v.Attribute("name") == name) : null;
            return value == null ? (int?)null : int.Parse(value.Value);
        }

        /// <summary>Runs a program of the test folder under mono with this registry; returns what it printed.</summary>
        public string Run(string exe, params string[] args)
        {
            var start = new ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, exe) + "\" " + string.Join(" ", args))
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
            };
            start.EnvironmentVariables["HOME"] = Path.Combine(root, "home");
            start.EnvironmentVariables["MONO_REGISTRY_PATH"] = Path.Combine(root, "machine");
            using (var process = Process.Start(start))
            {
                var output = process.StandardOutput.ReadToEnd();
                Assert.True(process.WaitForExit(60000));
                Assert.Equal(0, process.ExitCode);
                return output;
            }
        }

        public void Dispose()
        {
            if (Directory.Exists(root))
            {
                Directory.Delete(root, true);
            }
        }
    }
}
