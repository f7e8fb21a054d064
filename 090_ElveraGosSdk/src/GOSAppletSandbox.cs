/*
 * Runs an applet from a string of code inside a service container: the constructor builds its own
 * GOSAppletHost, passes it with the shared object broker to a GOSServiceAppletContainer, and
 * starts loading at once, so a newly constructed sandbox has already begun loading. MessageHandler
 * and Applet read through to the container, and Dispose releases it.
 */
using System;

namespace Elvera.Gos.Sdk
{
    public class GOSAppletSandbox : IDisposable
    {
        private IGOSEnvironment _environment;
        private IGOSLogger _logger;
        private GOSServiceAppletContainer _appletContainer;
        public IGOSMessageHandler MessageHandler => _appletContainer.MessageHandler;
        public IGOSApplet Applet => _appletContainer.Applet;
        
        public GOSAppletSandbox(IGOSEnvironment environment,
            GOSObjectBroker objectBroker,
            GOSAppletIdentifier appletIdentifier,
            string appletCode)
        {
            _environment = environment;
            _logger = environment.MakeLogger("GOSAppletSandbox");
            
            var appletHost = new GOSAppletHost(environment, appletIdentifier);
            _appletContainer = new GOSServiceAppletContainer(
                environment,
                objectBroker,
                appletHost,
                appletIdentifier,
                appletCode
            );
            
            _appletContainer.LoadApplet();
        }

        public void Dispose()
        {
            _appletContainer?.Dispose();
        }
        
    }
}
