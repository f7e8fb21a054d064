using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Elvera.Desktop.Main.Controllers.Assistant;
using Elvera.Desktop.Main.Controllers.OverlayMode;
using Elvera.Desktop.Main.UserInterface.Fluid.ViewModels;
using Elvera.Tracking.Gnar;
using Elvera.Utils;
using Newtonsoft.Json.Linq;
using TrackingServer;
using UIAutomationClient;
using UIAutomationClient.StandIn;
using Xunit;
using FieldAlerts = Elvera.Desktop.Main.Alerts.Alerts;

namespace Elvera.Tests.DesktopMain
{
    /// <summary>
    /// The assistant feed's card actions over the alerts of a stand-in text field, as the app attaches
    /// it: a card's remove-alert action takes the alert and its underline away without editing the
    /// field, an id that names no alert is passed over, the close action asks the feed to close and is
    /// tracked. The feed panel stays out of the build (the mode provider never picks it), so the
    /// handler is made here over the attachment's alerts and the app's services.
    /// </summary>
    public class AssistantFeedTests : IDisposable
    {
        private readonly DesktopAppHost _host = new DesktopAppHost();

        public void Dispose() => _host.Dispose();

        [Fact]
        public async Task CardActionsRemoveTheirAlertAndCloseTheFeed()
        {
            await _host.StartAsync();
            var field = _host.AddField("I saw the the cat. It is is late.");
            UiDesktop.Focus(field);
            _host.WaitFor(() => _host.Underlines().Count() == 2, "two underlines");
            var alerts = (FieldAlerts)_host.Context.Alerts;
            var handler = new AssistantFeedCardActionHandler(null, _host.App.FeedbackController,
                _host.App.BusinessMetricTracker, new WebHelper(), alerts);
            var closeRequests = 0;
            handler.CloseRequested += () => closeRequests++;

            Assert.True(_host.Ui.Run(() => handler.OnRemoveAlert("no-such-alert")));
            Assert.Equal(2, alerts.AllRenderableAlerts.Count);

            var first = alerts.AllRenderableAlerts.Single(alert => alert.Fields.HighlightText == "the the");
            Assert.True(_host.Ui.Run(() => handler.OnRemoveAlert(first.Id.Value)));
            _host.WaitFor(() => _host.Underlines().Count() == 1, "one underline left");
            Assert.Equal("is is", alerts.AllRenderableAlerts.Single().Fields.HighlightText);
            Assert.Equal("I saw the the cat. It is is late.", field.Text);

            Assert.True(_host.Ui.Run(handler.OnCloseCard));
            Assert.Equal(1, closeRequests);
            Assert.True(await ((IGnarClient)_host.App.GnarClient).Flush());
            var close = _host.Tracking.Received
                .Where(r => r.Service == GnarEndpoints.Service && r.Path == "/gnar/events")
                .SelectMany(r => (JArray)JObject.Parse(r.Body)["events"])
                .Single(e => (string)e["eventName"] == "closeAssistantClick");
            Assert.Equal("Card", (string)close["uiType"]);
        }
    }
}
