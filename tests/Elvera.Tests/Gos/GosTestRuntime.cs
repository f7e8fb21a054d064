using System;
using System.Collections.Concurrent;
using System.Text.Json;
using Elvera.Desktop.WebView.Move.Abstractions;
using Elvera.Desktop.WebView.Move.Broker;
using Elvera.Desktop.WebView.Move.Container.Webview;
using Elvera.Desktop.WebView.Move.Registry;
using Elvera.Desktop.WebView.Move.Transport.Message;
using Elvera.Desktop.WebView.Move.Transport.RPC;
using Elvera.Gos.Sdk;

namespace Elvera.Tests.Gos
{
    /// <summary>
    /// The GOS runtime as GOSWebViewAppletContainer joins it (security manager, web view message
    /// transport, RPC transport, broker), with an in-memory messaging bridge in place of WebView2:
    /// the test plays the applet by handing JSON to FromApplet and reading what was posted.
    /// </summary>
    internal sealed class GosTestRuntime : IDisposable
    {
        public GosTestRuntime()
        {
            Environment = new TestEnvironment();
            var id = new GOSAppletIdentifier("test-applet");
            var security = new GOSWebViewSecurityManager(Environment, id, new Uri("https://applet.example/index.html"));
            MessageTransport = new GOSWebViewMessageTransport(Environment, Bridge, security);
            Rpc = new GOSRPCTransport(Environment, MessageTransport);
            Broker = new GOSObjectBroker(Rpc);
        }

        public TestEnvironment Environment { get; }
        public InMemoryBridge Bridge { get; } = new InMemoryBridge();
        public GOSWebViewMessageTransport MessageTransport { get; }
        public GOSRPCTransport Rpc { get; }
        public GOSObjectBroker Broker { get; }

        public void Dispose()
        {
            Broker.Dispose();
            Rpc.Dispose();
            MessageTransport.Dispose();
        }

        internal sealed class InMemoryBridge : IGOSWebViewMessagingBridge
        {
            public BlockingCollection<string> Posted { get; } = new BlockingCollection<string>();

            public event WebViewMessagingBridgeDidReceiveMessage MessageFromWebViewReceived;

            public void FromApplet(string json) => MessageFromWebViewReceived?.Invoke(this, json);

            public void PostMessageToWebView(object message, Action<GOSResult<object, Exception>> completionHandler)
            {
                Posted.Add(JsonSerializer.Serialize(message, GOSJsonSerializerOptions.SystemTextJsonSerializerOptions));
                completionHandler(GOSResult<object, Exception>.Success(GOSNothing.Nothing));
            }

            public string NextPosted()
            {
                Posted.TryTake(out var json, TimeSpan.FromSeconds(5));
                return json;
            }

            public void Dispose()
            {
            }
        }

        internal sealed class TestEnvironment : IGOSEnvironment, IGOSLogger
        {
            public string ClientName => "windows";
            public string ClientType => "windowsExtension";
            public string ClientVersion => "1.2.3";
            public string ContainerId => "container-1";
            public string Environment => "qa";
            public string UserId => "user-1";
            public bool IsDebugMode => false;
            public Uri OpenedUrl { get; private set; }

            public IGOSLogger MakeLogger(string name) => this;

            public void OpenUrl(Uri url, bool isUpgradeFlowInitiator) => OpenedUrl = url;

            public void Log(GOSLogLevel level, string message, object extra, string file = "", uint line = 0, string function = "")
            {
            }
        }
    }
}
