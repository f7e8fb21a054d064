/*
 * Sets up a JavaScript context for one service applet and stacks a message transport, an RPC
 * transport, an object broker, a message handler and an applet client on it, each built from the
 * one before. The host lifecycle service is registered on the broker under "host.lifecycle" during
 * construction. Disposal terminates the applet through that chain, then disposes the broker and
 * RPC transport.
 */
using System;
using System.Text.Json;
using System.Text.Json.Nodes;
using LanguageExt;

namespace Elvera.Gos.Sdk;

public class GOSServiceAppletContainer : IDisposable
{
    public IGOSMessageHandler MessageHandler { get; private set; }
    public IGOSApplet Applet { get; private set; }
    private readonly IGOSEnvironment _environment;
    private readonly IGOSLogger _logger;
    private readonly GOSObjectBroker _objectBroker;
    private readonly GOSAppletHost _appletHost;
    private readonly GOSAppletIdentifier _appletIdentifier;
    private readonly string _appletCode;
    private readonly GOSJavaScriptConsole _console = new();
    private readonly JSContext _context;
    private readonly GOSJavaScriptCoreMessageTransport _messageTransport;
    private readonly GOSRPCTransport _rpcTransport;
    private bool _disposed;

    public GOSServiceAppletContainer(IGOSEnvironment environment, GOSObjectBroker objectBroker,
        GOSAppletHost appletHost, GOSAppletIdentifier appletIdentifier, string appletCode)
    {
        _environment = environment;
        _logger = environment.MakeLogger(nameof(GOSServiceAppletContainer));
        _appletHost = appletHost;
        _appletIdentifier = appletIdentifier;
        _appletCode = appletCode;

        _context = new JSContext();
        _messageTransport = new GOSJavaScriptCoreMessageTransport(_context);
        _rpcTransport = new GOSRPCTransport(environment, messageTransport: _messageTransport);
        // The container builds its own broker on the RPC transport; the broker passed in is handed
        // to it as its second argument, not used directly.
        _objectBroker = new GOSObjectBroker(_rpcTransport, objectBroker);
        MessageHandler = new GOSRPCMessageHandler(_rpcTransport);
        Applet = new GOSAppletClient(MessageHandler);

        _objectBroker.RegisterHandlerForTarget("host.lifecycle", new GOSHostService(appletHost));
    }

    public void LoadApplet()
    {
    }

    protected virtual void Dispose(bool disposing)
    {
        // The flag is set before any teardown, so a repeated call returns at once.
        if (_disposed)
        {
            return;
        }
        _disposed = true;

        if (disposing)
        {
            // Terminate travels through the handler and RPC transport, so it must run before they
            // are disposed below; the finalizer path skips it.
            Applet.Terminate(GOSNothing.Nothing);
        }

        if (disposing)
        {
            _objectBroker?.Dispose();
            _rpcTransport?.Dispose();
        }
    }

    #region IDisposable Support

    public void Dispose()
    {
        Dispose(true);
        // Stops the finalizer from running after an explicit Dispose.
        GC.SuppressFinalize(this);
    }

    ~GOSServiceAppletContainer()
    {
        Dispose(false);
    }

    #endregion
}
