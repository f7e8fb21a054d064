/*
 * Holds the shared services applets run against: the environment, a pre-warming web view factory,
 * an object broker built on the given transport, and the applet registry. LoadApplets asks the
 * registry for manifests of one activation, keeps only background ones, and turns each into a
 * sandbox seeded with its entry point's source text. MakeAppletViewController builds a web-based
 * applet and routes every object it implements and every listener it names to that applet's
 * message handler in the broker. RegisterComponent keeps well-known components keyed by object
 * name.
 */
using System;
using System.Collections.Generic;

namespace Elvera.Gos.Sdk
{
    public class GOSContext
    {
        private readonly IGOSRPCTransport _transport;
        /// <summary>
        /// Sandboxes created by LoadApplets, kept in creation order.
        /// </summary>
        private List<GOSAppletSandbox> _backgroundApplets = new List<GOSAppletSandbox>();
        private Dictionary<string, IGOSWellKnownComponent> _wellKnownComponents = new Dictionary<string, IGOSWellKnownComponent>();
        
        public GOSContext(IGOSEnvironment environment, GOSAppletRegistry appletRegistry, IGOSRPCTransport transport)
        {
            Parent = null;
            Environment = environment;
            // The pre-warm wrapper creates one web view right here, before any applet asks for
            // one.
            WebViewFactory = new PreWarmedWebViewFactory(new NoOpWebViewFactory());
            ObjectBroker = new GOSObjectBroker(transport);
            AppletRegistry = appletRegistry;
        }

        public GOSContext? Parent { get; }
        
        /// <summary>
        /// The environment constructed this context is made in (process env, product env, etc)
        /// </summary>
        public IGOSEnvironment Environment { get; }
        
        public IGOSWebViewFactory WebViewFactory { get; }
        
        public GOSObjectBroker ObjectBroker { get; }
        
        public GOSAppletRegistry AppletRegistry { get; }
        
        public void RegisterComponent(IGOSWellKnownComponent component)
        {
            // A later component with the same ObjectName replaces the earlier one.
            _wellKnownComponents[component.ObjectName] = component;
        }

        /// <summary>
        /// Loads all applets.
        /// </summary>
        public void LoadApplets(GOSAppletActivation activation)
        {
            var applets = AppletRegistry.FindApplets(activation);
            foreach (var manifest in applets)
            {
                // Manifests of any other kind are skipped here and get no sandbox.
                if (manifest.Kind != GOSAppletKind.Background)
                {
                    continue;
                }

                var sandbox = MakeAppletService(manifest);
                // A null sandbox means the entry point could not be read, so that applet is left
                // out.
                if (sandbox != null)
                {
                    _backgroundApplets.Add(sandbox);
                }
            }
        }

        /// <summary>
        /// Creates an applet sandbox for a manifest found at registry.
        /// </summary>
        public GOSAppletSandbox? MakeAppletService(GOSAppletManifest manifest)
        {
            string appletCode;
            
            try
            {
                // The URI's ToString text is used as the file path; any read error makes the
                // method return null.
                appletCode = System.IO.File.ReadAllText(manifest.EntryPoint.ToString());
            }
            catch
            {
                return null;
            }

            var sandbox = new GOSAppletSandbox(
                environment: Environment,
                objectBroker: ObjectBroker,
                appletIdentifier: manifest.Id,
                bootstrapCode: appletCode
            );

            return sandbox;
        }

        public GOSAppletViewController MakeAppletViewController(
            GOSAppletIdentifier appletIdentifier,
            Uri appletUri,
            List<string> implementsObjects,
            List<string> implementsListeners)
        {
            var applet = new GOSAppletViewController(
                environment: Environment,
                webViewFactory: WebViewFactory,
                objectBroker: ObjectBroker,
                appletIdentifier: appletIdentifier,
                appletURL: appletUri);
            
            // Every implemented object and every listener goes to the same handler, so one view
            // controller serves all of them.
            foreach (var implementedObject in implementsObjects)
            {
                ObjectBroker.RegisterHandlerForTarget(implementedObject, applet.MessageHandler);
            }
            
            foreach (var listener in implementsListeners)
            {
                ObjectBroker.RegisterListener(listener, applet.MessageHandler);
            }

            return applet;
        }
    }
}
