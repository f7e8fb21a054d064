using System;
using System.Threading.Tasks;
using Elvera.Desktop.WebView.Move.Container.JavaScriptCore;
using Elvera.Desktop.WebView.Move.Registry;
using Elvera.Gos.Sdk;
using Xunit;

namespace Elvera.Tests.Gos
{
    public class GosBackgroundAppletTests
    {
        [Fact]
        public async Task Background_applet_script_and_host_call_each_other_through_the_bridge()
        {
            using var runtime = new GosTestRuntime();
            const string code = @"
                gos.onMessage = function (m) {
                    if (m.type === 'request') {
                        gos.postMessage({ id: m.id, type: 'response', action: m.action, data: { status: 'success', data: {} } });
                    }
                };
                gos.postMessage({ id: 'a1', type: 'request', action: 'host.lifecycle.openURL',
                    data: { url: 'https://example.org/help', isUpgradeFlowInitiator: false } });";

            using var sandbox = new GOSAppletSandbox(runtime.Environment, runtime.Broker, new GOSAppletIdentifier("background"), code);

            Assert.Equal(new Uri("https://example.org/help"), runtime.Environment.OpenedUrl);
            var terminate = sandbox.Applet.Terminate(GOSNothing.Nothing);
            Assert.Same(terminate, await Task.WhenAny(terminate, Task.Delay(TimeSpan.FromSeconds(5))));
            Assert.IsType<GOSNothing>(await terminate);
        }
    }
}
