using System;
using Elvera.Desktop.WebView.Move.Abstractions;
using Elvera.Desktop.WebView.Move.Broker;
using Elvera.Desktop.WebView.Move.Registry;
using Elvera.Gos.Sdk;

namespace Elvera.Desktop.WebView.Move.Container.JavaScriptCore
{
    /// <summary>
    /// Manages the sandbox environment for Applets, providing isolation in a service-based context.
    /// </summary>
    public class GOSAppletSandbox : IDisposable
    {
        /// <summary>
        /// Reference to the Applet environment. Provides access to predefined environment.
        /// </summary>
        private readonly IGOSEnvironment _environment;

        /// <summary>
        /// Logger for tracking behavior and issues within the GOSAppletSandbox.
        /// </summary>
        private readonly IGOSLogger _logger;

        /// <summary>
        /// Container for managing the Applet lifecycle.!!DO NOT DELETE THIS!!
        /// It killing garbage collection and the Applet will be disposed.
        /// </summary>
        private GOSServiceAppletContainer? _appletContainer;

        /// <summary>
        /// Initializes a new instance of <see cref="GOSAppletSandbox"/> class within a service container.
        /// </summary>
        /// <param name="environment">The environment reference for the Applet.</param>
        /// <param name="objectBroker">Encapsulates the handling of inter-object communication</param>
        /// <param name="appletIdentifier">The identifier of the Applet for a given runtime</param>
        /// <param name="appletCode">The Applet code to be loaded and managed within the sandbox.</param>
        public GOSAppletSandbox(IGOSEnvironment environment, GOSObjectBroker objectBroker, GOSAppletIdentifier appletIdentifier, string appletCode)
        {
            // Builds a fresh host and container for each sandbox; the container's broker falls
            // back to objectBroker for targets it lacks.
            _environment = environment;
            _logger = environment.MakeLogger(nameof(GOSAppletSandbox));
            var appletHost = new GOSAppletHost(environment, appletIdentifier);
            _appletContainer = new GOSServiceAppletContainer(environment, objectBroker, appletHost, appletIdentifier, appletCode);
            // Runs the applet script synchronously after the container has wired its transports
            // and registered host.lifecycle, so script errors are thrown from this constructor.
            _appletContainer.LoadApplet();
        }

        /// <summary>
        /// Gets the message handler for sending and receiving application messages.
        /// </summary>
        public IGOSMessageHandler MessageHandler => _appletContainer.MessageHandler;

        /// <summary>
        /// Gets client-side abstraction for interacting with the Applet.
        /// </summary>
        public IGOSApplet Applet => _appletContainer.Applet;

        /// <summary>
        /// Disposes resources and cleans up the container.
        /// </summary>
        public void Dispose()
        {
            // Only explicit disposal terminates the applet; the container's finalizer performs no
            // cleanup.
            _appletContainer?.Dispose();
        }
    }
}
