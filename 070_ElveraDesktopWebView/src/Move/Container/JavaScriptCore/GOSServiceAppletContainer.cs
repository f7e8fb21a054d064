using System;
using Elvera.Desktop.WebView.Move.Abstractions;
using Elvera.Desktop.WebView.Move.Broker;
using Elvera.Desktop.WebView.Move.Registry;
using Elvera.Desktop.WebView.Move.Transport.Message;
using Elvera.Desktop.WebView.Move.Transport.RPC;
using Elvera.Gos.Sdk;

namespace Elvera.Desktop.WebView.Move.Container.JavaScriptCore
{
    /// <summary>
    /// Represents a container that hosts a service Applet within a given runtime
    /// </summary>
    public class GOSServiceAppletContainer : IDisposable
    {
        /// <summary>
        /// Reference to the Applet environment. Provides access to predefined environment.
        /// </summary>
        private readonly IGOSEnvironment _environment;

        /// <summary>
        /// Logger for tracking behavior and issues within the GOSServiceAppletContainer.
        /// </summary>
        private readonly IGOSLogger _logger;

        /// <summary>
        /// Encapsulates the handling of inter-object communication
        /// </summary>
        private readonly GOSObjectBroker _objectBroker;

        /// <summary>
        /// Applet's host virtual scope. Used to handle Applet the Control-Command API
        /// and implement host-side functionality exposed to the Applet. 
        /// </summary>
        private readonly GOSAppletHost _appletHost;

        /// <summary>
        /// The identifier for a given Applet's runtime
        /// </summary>
        private readonly GOSAppletIdentifier _appletIdentifier;

        /// <summary>
        /// The JavaScript code for the Applet.
        /// </summary>
        private readonly string _appletCode;

        /// <summary>
        /// The context representing the Applet's execution environment.
        /// </summary>
        private readonly JSContext _context;

        /// <summary>
        /// The transport layer used for communication with the Applet runtime.
        /// </summary>
        private readonly GOSJavaScriptCoreMessageTransport _messageTransport;

        /// <summary>
        /// The RPC transport handler for routing messages to the correct applet.
        /// Used to send messages from host to target services.
        /// </summary>
        private readonly GOSRPCTransport _rpcTransport;

        /// <summary>
        /// Console object implementation for providing `console.log` API to the Applet.
        /// </summary>
        private readonly GOSJavaScriptConsole _console = new GOSJavaScriptConsole();


        /// <summary>
        /// Initializes a new instance of the <see cref="GOSServiceAppletContainer"/> class.
        /// </summary>
        /// <param name="environment">The environment in which the Applet is hosted.</param>
        /// <param name="objectBroker">Encapsulates the handling of inter-object communication</param>
        /// <param name="appletHost">The host responsible for managing the Applet lifecycle.</param>
        /// <param name="appletIdentifier">The identifier of the Applet for a given runtime</param>
        /// <param name="appletCode">The JavaScript code of the Applet to be loaded and managed.</param>
        public GOSServiceAppletContainer(IGOSEnvironment environment, GOSObjectBroker objectBroker, GOSAppletHost appletHost, GOSAppletIdentifier appletIdentifier, string appletCode)
        {
            // Order matters: each layer wraps the one before it, from the script context through
            // the message and RPC transports up to the broker and applet client.
            _environment = environment;
            _logger = environment.MakeLogger(nameof(GOSServiceAppletContainer));
            _appletHost = appletHost;
            _appletIdentifier = appletIdentifier;
            _appletCode = appletCode;
            _context = new JSContext();

            _messageTransport = new GOSJavaScriptCoreMessageTransport(_context);
            _rpcTransport = new GOSRPCTransport(environment, _messageTransport);

            // The local broker falls back to objectBroker for targets it lacks; nothing registered
            // here is visible to the parent.
            _objectBroker = new GOSObjectBroker(_rpcTransport, objectBroker);
            // The handler and Applet send over the same RPC transport that feeds the local broker.
            MessageHandler = new GOSRPCMessageHandler(_rpcTransport);
            Applet = new GOSAppletClient(MessageHandler);

            // The returned disposable is dropped, so host.lifecycle stays registered for the
            // broker's lifetime.
            _objectBroker.RegisterHandlerForTarget("host.lifecycle", new GOSHostService(appletHost));
        }

        /// <summary>
        /// Finalizer to ensure proper resource cleanup when the container is not disposed explicitly.
        /// </summary>
        ~GOSServiceAppletContainer()
        {
            // Runs only when Dispose was never called; it passes false and so touches no managed
            // objects, which may already be finalized.
            Dispose(false);
        }

        /// <summary>
        /// Gets the message handler for sending and receiving application messages.
        /// </summary>
        public IGOSMessageHandler MessageHandler { get; private set; }

        /// <summary>
        /// Gets client-side abstraction for interacting with the Applet.
        /// </summary>
        public IGOSApplet Applet { get; private set; }

        /// <summary>
        /// Disposes resources and suppresses finalization.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Loads the Applet into the sandbox container and initializes its runtime.
        /// </summary>
        public void LoadApplet()
        {
            // Executes under the context's lock; exceptions from the script propagate to the
            // caller.
            _context.EvaluateScript(_appletCode);
        }

        /// <summary>
        /// Releases the unmanaged and optionally the managed resources.
        /// </summary>
        /// <param name="disposing">Indicates whether managed resources should be disposed.</param>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposing)
                return;

            // Terminate goes first, while the RPC transport can still carry the message.
            Applet?.Terminate(GOSNothing.Nothing);

            // The broker unsubscribes from the transport before the transport is disposed.
            _objectBroker?.Dispose();
            _rpcTransport?.Dispose();
        }
    }

    public class GOSJavaScriptConsole : IGOSJavaScriptConsoleExport
    {
    }

    /// <summary>
    /// A script context for background applets, run by the Jint interpreter. Calls are serialized,
    /// because the interpreter is not thread-safe and RPC calls arrive from pool threads.
    /// </summary>
    public class JSContext
    {
        /// <summary>
        /// One engine per context; every access goes through the locks below, which lock on the
        /// engine object itself.
        /// </summary>
        private readonly Jint.Engine _engine = new Jint.Engine();

        public void SetObject(string name, object value)
        {
            lock (_engine)
            {
                _engine.SetValue(name, value);
            }
        }

        public void EvaluateScript(string script)
        {
            lock (_engine)
            {
                // A script that never returns holds the lock and blocks every later call into this
                // context; if the script throws, the lock is released.
                _engine.Execute(script);
            }
        }

        public void CallFunction(string name, params object[] arguments)
        {
            lock (_engine)
            {
                _engine.Invoke(name, arguments);
            }
        }
    }
}
