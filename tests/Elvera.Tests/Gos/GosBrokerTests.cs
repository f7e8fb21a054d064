using System;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using Elvera.Desktop.WebView.Move.Broker;
using Elvera.Desktop.WebView.Move.Container;
using Elvera.Desktop.WebView.Move.Registry;
using Elvera.Desktop.WebView.Move.Transport.RPC;
using Elvera.Desktop.WebView.Move.Utils;
using Elvera.Gos.Sdk;
using Xunit;

namespace Elvera.Tests.Gos
{
    public class GosBrokerTests
    {
        private static GOSAppletHost RegisterHost(GosTestRuntime runtime)
        {
            // As GOSWebViewAppletContainer does: the applet's host answers "host.lifecycle".
            var host = new GOSAppletHost(runtime.Environment, new GOSAppletIdentifier("test-applet"));
            runtime.Broker.RegisterHandlerForTarget("host.lifecycle", new GOSHostService(host));
            return host;
        }

        [Fact]
        public void Applet_initialize_request_reaches_the_host_and_its_answer_comes_back()
        {
            using var runtime = new GosTestRuntime();
            var host = RegisterHost(runtime);
            GOSSize loadedSize = null;
            host.GOSAppletHostAppletLoadedWithInitialSize += (_, size) => loadedSize = size;

            runtime.Bridge.FromApplet("{\"id\":\"7\",\"type\":\"request\",\"action\":\"host.lifecycle.initialize\",\"data\":{\"initialSize\":{\"width\":300,\"height\":150}}}");

            var reply = JsonNode.Parse(runtime.Bridge.NextPosted())!;
            Assert.Equal("7", (string)reply["id"]!);
            Assert.Equal("response", (string)reply["type"]!);
            Assert.Equal("host.lifecycle.initialize", (string)reply["action"]!);
            Assert.Equal("success", (string)reply["data"]!["status"]!);
            var response = reply["data"]!["data"]!;
            Assert.Equal("qa", (string)response["environment"]!);
            Assert.Equal("container-1", (string)response["containerId"]!);
            Assert.Null(response["frame"]);
            Assert.Equal(300, loadedSize.Width);
            Assert.Equal(150, loadedSize.Height);

            // The host accepts Initialize once; a second one is answered with a failure.
            runtime.Bridge.FromApplet("{\"id\":\"8\",\"type\":\"request\",\"action\":\"host.lifecycle.initialize\",\"data\":{\"initialSize\":{\"width\":1,\"height\":1}}}");
            Assert.Equal("failure", (string)JsonNode.Parse(runtime.Bridge.NextPosted())!["data"]!["status"]!);
        }

        [Fact]
        public void Message_that_is_no_json_object_is_dropped_and_the_next_request_is_answered()
        {
            using var runtime = new GosTestRuntime();
            RegisterHost(runtime);

            // What WebView2 hands on when the page posts a plain string.
            runtime.Bridge.FromApplet("\"hello\"");
            runtime.Bridge.FromApplet("{\"id\":\"4\",\"type\":\"request\",\"action\":\"host.lifecycle.fly\",\"data\":{}}");

            Assert.Equal("4", (string)JsonNode.Parse(runtime.Bridge.NextPosted())!["id"]!);
        }

        [Theory]
        [InlineData("host.nowhere.open", "Unknown action host.nowhere.open")]
        [InlineData("host.lifecycle.fly", "Unknown message: host.lifecycle.fly")]
        public void Request_for_an_unknown_action_gets_the_failure_reply(string action, string message)
        {
            using var runtime = new GosTestRuntime();
            RegisterHost(runtime);

            runtime.Bridge.FromApplet("{\"id\":\"3\",\"type\":\"request\",\"action\":\"" + action + "\",\"data\":{}}");

            var reply = JsonNode.Parse(runtime.Bridge.NextPosted())!;
            Assert.Equal("3", (string)reply["id"]!);
            Assert.Equal("failure", (string)reply["data"]!["status"]!);
            Assert.Contains(message, (string)reply["data"]!["data"]!["errorMessage"]!);
        }

        [Fact]
        public async Task Host_call_to_the_applet_times_out_when_no_answer_comes()
        {
            using var runtime = new GosTestRuntime();
            var applet = new GOSAppletClient(new GOSRPCMessageHandler(runtime.Rpc));

            var call = applet.Terminate(GOSNothing.Nothing);
            var request = JsonNode.Parse(runtime.Bridge.NextPosted())!;
            Assert.Equal("request", (string)request["type"]!);
            Assert.Equal("applet.lifecycle.terminate", (string)request["action"]!);

            var finished = await Task.WhenAny(call, Task.Delay(TimeSpan.FromSeconds(5)));
            Assert.Same(call, finished);
            var error = await Assert.ThrowsAnyAsync<Exception>(() => call);
            Assert.Contains("timed out", error.InnerException?.Message ?? error.Message);
        }

        [Fact]
        public async Task Applet_reply_is_matched_to_the_host_call_by_id()
        {
            using var runtime = new GosTestRuntime();
            var applet = new GOSAppletClient(new GOSRPCMessageHandler(runtime.Rpc));

            var first = applet.Terminate(GOSNothing.Nothing);
            var second = applet.Terminate(GOSNothing.Nothing);
            var firstId = (string)JsonNode.Parse(runtime.Bridge.NextPosted())!["id"]!;
            var secondId = (string)JsonNode.Parse(runtime.Bridge.NextPosted())!["id"]!;
            Assert.NotEqual(firstId, secondId);

            runtime.Bridge.FromApplet("{\"id\":\"" + secondId + "\",\"type\":\"response\",\"action\":\"applet.lifecycle.terminate\",\"data\":{\"status\":\"success\",\"data\":{}}}");

            Assert.IsType<GOSNothing>(await second);
            Assert.False(first.IsCompleted);
        }

        [Fact]
        public async Task Applet_failure_reply_gives_the_host_call_the_applet_s_error_message()
        {
            using var runtime = new GosTestRuntime();
            var applet = new GOSAppletClient(new GOSRPCMessageHandler(runtime.Rpc));

            var call = applet.Terminate(GOSNothing.Nothing);
            var id = (string)JsonNode.Parse(runtime.Bridge.NextPosted())!["id"]!;
            runtime.Bridge.FromApplet("{\"id\":\"" + id + "\",\"type\":\"response\",\"action\":\"applet.lifecycle.terminate\",\"data\":{\"status\":\"failure\",\"data\":{\"errorMessage\":\"Applet is busy\"}}}");

            var error = await Assert.ThrowsAnyAsync<Exception>(() => call);
            Assert.Equal("Applet is busy", error.InnerException?.Message);
        }

        [Fact]
        public async Task Applet_reply_that_does_not_fit_the_response_type_fails_the_host_call()
        {
            using var runtime = new GosTestRuntime();
            var applet = new GOSAppletClient(new GOSRPCMessageHandler(runtime.Rpc));

            var call = applet.Terminate(GOSNothing.Nothing);
            var id = (string)JsonNode.Parse(runtime.Bridge.NextPosted())!["id"]!;
            runtime.Bridge.FromApplet("{\"id\":\"" + id + "\",\"type\":\"response\",\"action\":\"applet.lifecycle.terminate\",\"data\":{\"status\":\"success\",\"data\":5}}");

            Assert.Same(call, await Task.WhenAny(call, Task.Delay(TimeSpan.FromSeconds(5))));
            var error = await Assert.ThrowsAnyAsync<Exception>(() => call);
            Assert.Contains("during deserializing", error.Message);
        }

        [Fact]
        public void Broadcast_to_two_listeners_that_answer_at_once_completes_once()
        {
            using var runtime = new GosTestRuntime();
            runtime.Broker.RegisterListener("applet.notes", new AnsweringHandler());
            runtime.Broker.RegisterListener("applet.notes", new AnsweringHandler());
            var completions = 0;

            runtime.Broker.BroadcastMessage("applet.notes.changed", new JsonObject(), _ => completions++);

            Assert.Equal(1, completions);
        }

        private sealed class AnsweringHandler : IGOSMessageHandler
        {
            public void SendMessage(string action, object payload, Action<GOSResult<object, Exception>> completionHandler)
                => completionHandler(GOSResult<object, Exception>.Success(GOSNothing.Nothing));
        }
    }
}
