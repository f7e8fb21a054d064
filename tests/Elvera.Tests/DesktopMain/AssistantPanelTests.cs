using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Elvera.Desktop.Main.Controllers.OverlayMode;
using Elvera.Desktop.Main.Controllers.OverlayMode.States;
using Elvera.Desktop.Main.UserInterface.Assistant.ViewModels;
using Elvera.Desktop.Main.UserInterface.Fluid.ViewModels;
using UIAutomationClient;
using UIAutomationClient.StandIn;
using Xunit;

namespace Elvera.Tests.DesktopMain
{
    /// <summary>
    /// The assistant panel over a stand-in text field: the G button (its command, as the fluid
    /// window's view binds it) opens it on the field's first alert, the card's actions apply and
    /// dismiss through the panel's controller (the card views, WPF objects, are not made here), and
    /// hiding it returns to the inline underlines.
    /// </summary>
    public class AssistantPanelTests : IDisposable
    {
        private readonly DesktopAppHost _host = new DesktopAppHost();

        public void Dispose() => _host.Dispose();

        [Fact]
        public async Task GButtonOpensThePanelWhoseCardsApplyAndDismissAndHideReturnsInline()
        {
            await _host.StartAsync();
            var field = _host.AddField("I saw the the cat. It is is late.");
            UiDesktop.Focus(field);
            _host.WaitFor(() => _host.Underlines().Count() == 2, "two underlines");
            Assert.IsType<StateInline>(_host.App.OverlayModeController.CurrentState);

            Assert.Equal(2, _host.Windows.FluidWindow.GButton.AlertCounts.Total);
            _host.Ui.Run(() => _host.Windows.FluidWindow.GButton.ClickCommand.Execute(null));
            var assistant = Assert.IsType<StateAssistant>(_host.App.OverlayModeController.CurrentState);
            var panel = _host.App.AssistantWindowViewModel;
            Assert.True(panel.IsOpen);
            var revision = Assert.IsType<RevisionViewModel>(panel.AssistantContent);

            // The deck opens on the first alert; its card's accept applies the suggestion.
            var first = assistant.Controller.GetCurrentAlert().IfNoneUnsafe(() => null);
            Assert.Equal("the the", first.Fields.HighlightText);
            Assert.True(_host.Ui.Run(() => assistant.Controller.OnApplySuggestion(first.Id, 0)));
            Assert.Equal("I saw the cat. It is is late.", field.Text);
            _host.WaitFor(() => _host.Checking.ReceivedOf("feedback").Any(f => (string)f["type"] == "ACCEPTED"), "accepted");

            // The card view plays its transition and says when it is over; the next card shows.
            Assert.NotNull(revision.TransitionArgs);
            _host.Ui.Run(() => revision.TransitionArgs.TransitionOver?.Invoke());
            _host.WaitFor(() => assistant.Controller.GetCurrentAlert().Exists(alert => alert.Fields.HighlightText == "is is"), "second card");

            _host.Ui.Run(assistant.Controller.OnDismissAlert);
            _host.WaitFor(() => _host.Checking.ReceivedOf("feedback").Any(f => (string)f["type"] == "IGNORE"), "dismissed");
            Assert.Equal("I saw the cat. It is is late.", field.Text);

            _host.Ui.Run(_host.App.OverlayModeController.OnAssistantHide);
            Assert.IsType<StateInline>(_host.App.OverlayModeController.CurrentState);
            Assert.False(panel.IsOpen);
            Assert.Null(panel.AssistantContent);
            _host.WaitFor(() => _host.Underlines().Count() == 0, "no underlines left");
        }
    }
}
