using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Elvera.Desktop.Main.Controllers.OverlayMode;
using Elvera.Desktop.Main.UserInterface.Fluid.ViewModels;
using Elvera.Desktop.Main.UserInterface.InlineCard;
using UIAutomationClient;
using UIAutomationClient.StandIn;
using Xunit;

namespace Elvera.Tests.DesktopMain
{
    /// <summary>
    /// The inline cards over another application's text field, as the desktop app wires them: the
    /// field's text is checked by the checking stand-in, a click on an alert's underline opens its
    /// card, accepting a suggestion edits the field, dismissing takes the card and the alert away.
    /// </summary>
    public class InlineSuggestionsTests : IDisposable
    {
        private readonly DesktopAppHost _host = new DesktopAppHost();

        public void Dispose() => _host.Dispose();

        private HighlightGroupAlertViewModel Underline() => _host.Underlines().FirstOrDefault();

        private InlineAlertCardViewModel OpenCard(HighlightGroupAlertViewModel underline)
        {
            _host.Ui.Run(() => _host.Windows.FluidWindow.Click(underline));
            var window = _host.Windows.CardWindows.Last();
            Assert.True(window.IsShown);
            return Assert.IsType<InlineAlertCardViewModel>(window.Card);
        }

        [Fact]
        public async Task AcceptedSuggestionEditsTheFieldAndDismissRemovesTheCard()
        {
            await _host.StartAsync();
            var field = _host.AddField("I saw the the cat.");
            UiDesktop.Focus(field);
            _host.WaitFor(() => Underline() != null);
            _host.WaitFor(() => _host.Tracking.Received.Any(r => r.Path.EndsWith("/stats") && r.Query.Contains("WindowsExtension_Capi_Connect")),
                "the checking connection's metric");

            var card = OpenCard(Underline());
            Assert.Equal("the the", card.Alert.Fields.HighlightText);
            _host.Ui.Run(() => card.AcceptCommand.Execute(null));

            Assert.Equal("I saw the cat.", field.Text);
            Assert.False(_host.Windows.CardWindows.Last().IsShown);
            _host.WaitFor(() => _host.Checking.ReceivedOf("feedback").Any(f => (string)f["type"] == "ACCEPTED"));

            field.Select(field.Text.Length, 0);
            field.Type(" It is is late.");
            _host.WaitFor(() => Underline()?.Alert.Fields.HighlightText == "is is");
            var second = OpenCard(Underline());
            _host.Ui.Run(() => second.DismissCommand.Execute(null));

            Assert.False(_host.Windows.CardWindows.Last().IsShown);
            Assert.Null(Underline());
            Assert.Equal("I saw the cat. It is is late.", field.Text);
            _host.WaitFor(() => _host.Checking.ReceivedOf("feedback").Any(f => (string)f["type"] == "IGNORE"));
        }
    }
}
