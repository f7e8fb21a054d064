using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using DynamicData;
using Elvera.Common.Reactive;
using Elvera.Desktop.WebView.GosHandlers;
using Elvera.Desktop.WebView.Move.Broker;
using Elvera.Desktop.WebView.Move.Transport.RPC;
using Elvera.Domain.Models.Suggestions;
using Elvera.Domain.TextChecking.Alerts;
using Elvera.Gos.Sdk;
using Elvera.Tests.Gos;
using LanguageExt;
using Xunit;

namespace Elvera.Tests.WebView
{
    /// <summary>
    /// The "host.alerts" handler over the session's alert collection: the applet subscribes to the
    /// collection and to the selected alert, and applies alerts through the function the editor
    /// registers.
    /// </summary>
    public class AlertsGosHandlerTests : IDisposable
    {
        private readonly GosTestRuntime runtime = new GosTestRuntime();
        private readonly SourceCache<Alert, AlertId> alerts = new SourceCache<Alert, AlertId>(Alert.GetId);
        private readonly ObservableProperty<Option<AlertId>> selected = new ObservableProperty<Option<AlertId>>(Option<AlertId>.None);
        private readonly AlertsGosHandler handler;
        private readonly List<JsonNode> backlog = new List<JsonNode>();

        public AlertsGosHandlerTests()
        {
            alerts.AddOrUpdate(NewAlert("a1"));
            handler = new AlertsGosHandler(new GOSAlertsEventsClient(new GOSRPCMessageHandler(runtime.Rpc)),
                Option<GOSObjectBroker>.Some(runtime.Broker), alerts, selected, new List<HiddenAlert>(), false);
        }

        public void Dispose()
        {
            handler.Dispose();
            runtime.Dispose();
        }

        private sealed class OriginalAlert : IOriginalAlert
        {
            public string Id { get; set; }
            public bool IsHidden => false;
            public bool IsKeyTakeaway => false;
        }

        private static Alert NewAlert(string id) => new Alert(new AlertId(id), new OriginalAlert { Id = id });

        private string Request(string action, string data)
        {
            runtime.Bridge.FromApplet("{\"id\":\"r-" + action + "\",\"type\":\"request\",\"action\":\"host.alerts." + action + "\",\"data\":" + data + "}");
            return (string)Next(m => (string)m["id"] == "r-" + action)["data"]!["status"]!;
        }

        /// <summary>The first message the host posted that matches and wasn't taken yet.</summary>
        private JsonNode Next(Func<JsonNode, bool> matches)
        {
            while (true)
            {
                var message = backlog.FirstOrDefault(matches);
                if (message != null)
                {
                    backlog.Remove(message);
                    return message;
                }

                var posted = runtime.Bridge.NextPosted();
                Assert.NotNull(posted);
                backlog.Add(JsonNode.Parse(posted)!);
            }
        }

        private string[] NextCollectionChange() =>
            Next(m => (string)m["action"] == "applet.alerts.alertCollectionChanged")["data"]!["changes"]!.AsArray()
                .Select(c => (string)c!["operation"] + " " + (string)c["alertId"]).ToArray();

        [Fact]
        public void Subscriber_gets_the_alert_collection_and_an_applied_alert_leaves_it()
        {
            Assert.Equal("success", Request("subscribeToAlertCollection", "{}"));
            Assert.Equal(new[] { "add a1" }, NextCollectionChange());

            alerts.AddOrUpdate(NewAlert("a2"));
            Assert.Equal(new[] { "add a2" }, NextCollectionChange());

            // The editor applies an alert by replacing its text; the alert is then gone.
            var applied = new List<string>();
            handler.SetApplyAlertsFunc((args, token) =>
            {
                applied.AddRange(args.Alerts.Select(a => a.AlertId + "/" + a.AlternativeIndex));
                alerts.RemoveKeys(args.Alerts.Select(a => new AlertId(a.AlertId)));
                return Task.CompletedTask;
            });
            Assert.Equal("success", Request("applyAlerts", "{\"applyAlertsInfo\":[{\"alertId\":\"a1\",\"alternativeIndex\":1,\"feedForm\":\"shortForm\"}]}"));
            Assert.Equal(new[] { "a1/1" }, applied);
            Assert.Equal(new[] { "remove a1" }, NextCollectionChange());
            Assert.Equal(new[] { "a2" }, alerts.Keys.Select(k => k.Value));
        }

        [Fact]
        public void Applying_without_an_editor_fails_and_a_selection_the_page_caused_is_not_echoed()
        {
            Assert.Equal("failure", Request("applyAlerts", "{\"applyAlertsInfo\":[{\"alertId\":\"a1\",\"alternativeIndex\":0}]}"));

            Assert.Equal("success", Request("subscribeToSelectedAlert", "{}"));
            Assert.Equal("success", Request("setAlertsVisibility", "{\"alertsVisibilityInfo\":[{\"alertId\":\"a1\",\"visibility\":\"noVisualCommit\"}]}"));
            selected.Set(new AlertId("a1"));
            selected.Set(new AlertId("a2"));

            var change = Next(m => (string)m["action"] == "applet.alerts.selectedAlertChanged");
            Assert.Equal("a2", (string)change["data"]!["alertId"]!);
        }
    }
}
