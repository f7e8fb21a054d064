using System;
using System.IO;
using System.Text.Json.Nodes;
using Elvera.Desktop.WebView.Move.Components;
using Xunit;

namespace Elvera.Tests.Gos
{
    public class GosSqliteTests : IDisposable
    {
        // The component keeps its databases under the application data folder; Mono takes that
        // folder from XDG_CONFIG_HOME, which points at a folder of this test's own.
        private readonly string _folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "gos-sqlite-" + Guid.NewGuid().ToString("N"));
        private readonly string _previous = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");

        public GosSqliteTests()
        {
            Directory.CreateDirectory(_folder);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", _folder);
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", _previous);
        }

        private static JsonNode Call(GosTestRuntime runtime, string action, string data)
        {
            runtime.Bridge.FromApplet("{\"id\":\"1\",\"type\":\"request\",\"action\":\"host.sqlite." + action + "\",\"data\":" + data + "}");
            return JsonNode.Parse(runtime.Bridge.NextPosted())!["data"]!;
        }

        [Fact]
        public void Applet_stores_and_queries_rows_through_host_sqlite()
        {
            using var runtime = new GosTestRuntime();
            var component = new SqLiteAppletRuntimeComponent();
            // As GOSContext.RegisterComponent joins a well-known component to the broker.
            runtime.Broker.RegisterHandlerForTarget(component.ObjectName, component.GetMessageHandler());

            var connected = Call(runtime, "connect", "{\"domain\":\"notes\"}");
            Assert.True("success" == (string)connected["status"]!, connected.ToJsonString());
            var connection = connected["data"]!.ToJsonString();
            Assert.True(File.Exists(Path.Combine(SqLiteAppletRuntimeComponent.StoragePath, "notes.sqlite3")));
            Assert.StartsWith(_folder, SqLiteAppletRuntimeComponent.StoragePath);

            Assert.Equal("success", (string)Call(runtime, "exec", "{\"connection\":" + connection + ",\"statement\":\"CREATE TABLE note (title TEXT, stars INTEGER)\"}")["status"]!);
            Assert.Equal("success", (string)Call(runtime, "exec", "{\"connection\":" + connection + ",\"statement\":\"INSERT INTO note VALUES ($title, $stars)\",\"bindings\":{\"$title\":\"it's; DROP TABLE note\",\"$stars\":3}}")["status"]!);

            var queried = Call(runtime, "query", "{\"connection\":" + connection + ",\"statement\":\"SELECT title, stars FROM note WHERE stars > $min\",\"bindings\":{\"$min\":2}}");
            Assert.Equal("success", (string)queried["status"]!);
            var row = queried["data"]!["rows"]![0]!;
            Assert.Equal("it's; DROP TABLE note", (string)row["title"]!);
            Assert.Equal(3, (long)row["stars"]!);

            // A domain that climbs out of the storage folder is refused before any file is opened.
            var escaped = Call(runtime, "connect", "{\"domain\":\"../outside\"}");
            Assert.Equal("failure", (string)escaped["status"]!);
            Assert.False(File.Exists(Path.Combine(_folder, "outside.sqlite3")));

            Assert.Equal("success", (string)Call(runtime, "disconnect", connection)["status"]!);
            Assert.Equal("failure", (string)Call(runtime, "query", "{\"connection\":" + connection + ",\"statement\":\"SELECT 1\"}")["status"]!);
        }
    }
}
