using System;
using System.Text.Json;
using System.Text.Json.Serialization;
using Elvera.Gos.Sdk.Sqlite;
using LanguageExt;
using Microsoft.Web.WebView2.Wpf;

namespace Elvera.Gos.Sdk
{
    /// <summary>
    /// Indicates intended behavior of an applet.
    /// </summary>
    public enum GOSAppletKind
    {
        /// <summary>
        /// User interface.
        /// May load a web view and show its user interface.
        /// </summary>
        UI,


        /// <summary>
        /// Background service.
        /// </summary>
        Background
    }

    /// <summary>
    /// Kind of integration with the host, e.g. word processor.
    /// </summary>
    public enum GOSAppletActivation
    {
        /// <summary>
        /// The applet is activated globally, i.e. it does not depend on the presence of an editor open.
        /// </summary>
        Global,
        /// <summary>
        /// The applet is activated when an editor is open.
        /// If no editor is open, the applet will be unloaded.
        /// </summary>
        EditSession
    }

    /// <summary>
    /// Indicates severity of a log message or log level.
    /// </summary>
    public enum GOSLogLevel
    {
        /// <summary>
        /// Levels are declared in rising severity, so their numeric order can be compared.
        /// </summary>
        Trace,
        Debug,
        Info,
        Warn,
        Error
    }

    public interface IGOSEnvironment
    {

        /// <summary>
        /// A name of the client that powers this Applet runtime.
        /// </summary>
        string ClientName { get; }

        /// <summary>
        /// Type of the current GOS client.
        /// For instance, whether it's native or web client.
        /// </summary>
        string ClientType { get; }

        /// <summary>
        /// Version of the client that powers this Applet runtime.
        /// Format is `semver.org` compatible.
        /// </summary>
        string ClientVersion { get; }
        
        /// <summary>
        /// ID of client defined-environment that you want to work with. Working with different client environments
        /// will isolate documents, accounts, and subscriptions data between them. E.g. `production`, `staging`, etc
        /// </summary>
        string ContainerId { get; }

        /// <summary>
        /// An environment in which the GOS runtime is running, e.g. `prod`.
        /// An Applet runtime can live in a limited set of pre-defined environments.
        /// </summary>
        string Environment { get; }

        /// <summary>
        /// Identifier of the user, e.g. `john.doe@example.com`.
        /// </summary>
        string UserId { get; }

        /// <summary>
        /// Whether the GOS runtime is in debug mode. Useful for conditional debug output e.g. logging.
        /// </summary>
        bool IsDebugMode { get; }

        /// <summary>
        /// Creates a new logger with the given name. If name is `transport`, `console`, `filter` or `this` will throw an exception.
        /// </summary>
        IGOSLogger MakeLogger(string name);

        /// <summary>
        /// Opens a URL on the user's web broswer.
        /// Use `isUpgradeFlowInitiator` to indicate that the URL is a part of an upgrade flow.
        /// </summary>
        void OpenUrl(Uri url, bool isUpgradeFlowInitiator);
    }

    /// <summary>
    /// Base interface of all runtime components.
    /// </summary>
    public interface IGOSComponent
    {
        IGOSMessageHandler GetMessageHandler();
    }

    /// <summary>
    /// See Logger, Logger API.
    /// </summary>
    public interface IGOSLogger
    {
        void Log(GOSLogLevel level, string message, object extra, string file, uint line, string function);
    }

    // Surface must responsible for doing extra work it needs, certain transport for instance can have some of default handlers implemented
    public interface IGOSRPCTransport
    {
        // This event is expected to be throwing during application lifetime only once.
        // Your code needs to be able to determine transport.
        event EventHandler<GOSRPCMessageReceivedEventArgs> MessageReceived;

    }

    /// <summary>
    /// Protocol of GOS components which have a well-known name.
    /// </summary>
    public interface IGOSWellKnownComponent : IGOSComponent
    {
        string ObjectName { get; }
    }

    public interface IGOSJavaScriptCoreMessageBridgeExport
    {
        void Print(string message);
        void PostMessage(object message);
        void SendMessage(object message);
    }

    public interface IGOSJavaScriptCoreMessageBridgeProxy
    {
        void Bridge(GOSJavaScriptCoreMessageBridge bridge, object message);
    }

    /// <summary>
    /// None marks a web view with no error.
    /// </summary>
    public enum GOSWebViewErrorReason
    {
        None,
        NavigationBlocked,
        Unknown
    }

    /// <summary>
    /// The sender is given as the producer interface, so a bridge re-raising an event passes itself
    /// as that producer.
    /// </summary>
    public delegate void WebViewMessagingBridgeDidReceiveMessage(IGOSWebViewRawMessagesProducer bridge, string message);

    /// <summary>
    /// Receive raw messages from a web view.
    /// </summary>
    public interface IGOSWebViewRawMessagesProducer : IDisposable
    {
        event WebViewMessagingBridgeDidReceiveMessage MessageFromWebViewReceived;
    }

    /// <summary>
    /// A communication channel between a web view and native code.
    /// 
    /// Message passing is asynchronous.
    /// </summary>
    public interface IGOSWebViewMessagingBridge : IGOSWebViewRawMessagesProducer
    {
        /// <summary>
        /// Post a message to a web view.
        /// The message must be convertible to JSON.
        /// </summary>
        void PostMessageToWebView(object message, Action<GOSResult<object, Exception>> completionHandler);
    }

    public interface IGOSWebViewMessagesSecurityFilter
    {
        /// <summary>
        /// Returning false rejects the message from that transport before it is handled.
        /// </summary>
        bool ShouldAcceptMessage(GOSWebViewMessageTransport transport, string message);
    }

    public interface IGOSWebViewFactory
    {
        WebView2 MakeWebView();
    }

    public delegate void MessageTransportDidReceiveMessage(IGOSSecureMessageTransport transport, string message);

    /// <summary>
    /// Protocol of a messaging channel between native code and applet's react-native code over a web-view-inner-js-dom.
    /// </summary>
    public interface IGOSSecureMessageTransport
    {
        event MessageTransportDidReceiveMessage MessageReceived;

        /// <summary>
        /// completionHandler receives either the reply or the exception raised while sending.
        /// </summary>
        void SendMessage(object message, Action<GOSResult<object, Exception>> completionHandler);
    }
}
