/*
 * Holds the shared pieces that applets run against: the environment, a WebView factory, a root
 * object broker over the given transport, and the applet registry. Components registered here
 * become broker targets. Background manifests found for an activation are started as script
 * sandboxes that the context keeps. UI applets are created on demand as view controllers, and each
 * one's message handler is registered for the objects and listeners the caller names.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Elvera.Desktop.WebView.Move.Abstractions;
using Elvera.Desktop.WebView.Move.Broker;
using Elvera.Desktop.WebView.Move.Container.JavaScriptCore;
using Elvera.Desktop.WebView.Move.Container.Webview;
using Elvera.Desktop.WebView.Move.Registry;
using Elvera.Desktop.WebView.Move.Transport.RPC;
using Elvera.Desktop.WebView.Move.Utils;

namespace Elvera.Desktop.WebView.Move.Context
{
    /// <summary>
    /// This is what powers GOS, in a nutshell.
    /// 
    /// </summary>
    public class GOSContext
    {
        public GOSContext(IGOSEnvironment environment, GOSAppletRegistry appletRegistry, IGOSRPCTransport transport)
        {
            Parent = null;
            Environment = environment;
            WebViewFactory = new PreWarmedWebViewFactory(new NoOpWebViewFactory(), null);
            // The root broker gets null as its second argument, whereas each container broker
            // receives this one.
            ObjectBroker = new GOSObjectBroker(transport, null);
            AppletRegistry = appletRegistry;
        }

        public GOSContext Parent { get; }
        public IGOSEnvironment Environment { get; }
        public IGOSWebViewFactory WebViewFactory { get; }
        public GOSObjectBroker ObjectBroker { get; }
        public GOSAppletRegistry AppletRegistry { get; }

        /// <summary>
        /// Keeps the started background sandboxes referenced for as long as the context lives.
        /// </summary>
        private List<GOSAppletSandbox> _backgroundApplets = new List<GOSAppletSandbox>();
        private Dictionary<string, IGOSWellKnownComponent> _wellKnownComponents = new Dictionary<string, IGOSWellKnownComponent>();

        /// <summary>
        /// Keeps the component and routes its object name to it on the context's broker, so
        /// applets reach it. Registering a second component under the same ObjectName throws.
        /// </summary>
        public void RegisterComponent(IGOSWellKnownComponent component)
        {
            ObjectBroker.RegisterHandlerForTarget(component.ObjectName, component.GetMessageHandler());
            // Indexer assignment, so the dictionary keeps the last component stored under a
            // repeated name.
            _wellKnownComponents[component.ObjectName] = component;
        }

        /// <summary>
        /// Only Background manifests produce anything here; UI manifests are skipped, and
        /// manifests whose script cannot be read are left out silently.
        /// </summary>
        public void LoadApplets(GOSAppletActivation activation)
        {
            foreach (var manifest in AppletRegistry.FindApplets(activation))
            {
                switch (manifest.Kind)
                {
                    case GOSAppletKind.Background:
                        // MakeAppletService returns null when the entry script cannot be read, and
                        // such applets are not added.
                        var backgroundApplet = MakeAppletService(manifest);
                        if (backgroundApplet != null)
                        {
                            _backgroundApplets.Add(backgroundApplet);
                        }

                        break;
                    case GOSAppletKind.UI:
                        break;
                }
            }
        }

        public GOSAppletSandbox MakeAppletService(GOSAppletManifest manifest)
        {
            string scriptSource = "";

            try
            {
                // The whole entry script is read from the manifest's local path. Any read failure,
                // such as a missing file, yields null instead of an exception.
                scriptSource = File.ReadAllText(manifest.EntryPoint.LocalPath);
            }
            catch (Exception)
            {
                return null;
            }

            return new GOSAppletSandbox(Environment, ObjectBroker, manifest.Id, scriptSource);
        }

        public GOSAppletViewController MakeAppletViewController(GOSAppletIdentifier appletIdentifier, Uri appletUri,
            List<string> implementsObjects, List<string> implementsListeners)
        {
            // Constructing the controller already starts loading the applet. The loops below route
            // each listed target and listener on the context broker to this applet's message
            // handler.
            var viewController = new GOSAppletViewController(Environment, WebViewFactory, ObjectBroker, appletIdentifier, appletUri);

            foreach (string target in implementsObjects)
            {
                ObjectBroker.RegisterHandlerForTarget(target, viewController.MessageHandler);
            }

            foreach (string listener in implementsListeners)
            {
                ObjectBroker.RegisterListener(listener, viewController.MessageHandler);
            }

            return viewController;
        }
    }
}
