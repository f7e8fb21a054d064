using System;
using System.Linq;
using System.Threading.Tasks;
using Elvera.Desktop.Main.Controllers.OverlayMode.States;
using Elvera.Desktop.Main.UserInterface.Fluid.ViewModels;
using Elvera.Desktop.Main.UserInterface.InlineCard;
using Elvera.Desktop.Main.UserInterface.Snippets;
using UIAutomationClient.StandIn;
using Xunit;

namespace Elvera.Tests.DesktopMain
{
    /// <summary>
    /// The overlay's own controls over a stand-in field, pressed as their views bind them: the G
    /// button and the disable choice beside it, the underlines' clicks, the inline card's way into
    /// the assistant, the options menu's quit, and the snippets typed in the field.
    /// </summary>
    public class OverlayControlsTests : IDisposable
    {
        private readonly DesktopAppHost _host = new DesktopAppHost();

        public void Dispose() => _host.Dispose();

        private State Mode => _host.App.OverlayModeController.CurrentState;

        private async Task<UiNode> AttachAsync(string text, int underlines)
        {
            await _host.StartAsync();
            var field = _host.AddField(text);
            UiDesktop.Focus(field);
            _host.WaitFor(() => _host.Underlines().Count() == underlines, underlines + " underlines");
            return field;
        }

        private HighlightGroupAlertViewModel Underline(string text) =>
            _host.Underlines().Single(underline => underline.Alert.Fields.HighlightText == text);

        [Fact]
        public async Task DisableChoiceHidesTheUnderlinesUntilTheGButtonAndTheToneLookOpensThePanel()
        {
            await AttachAsync("I saw the the cat.", 1);
            var gButton = _host.Windows.FluidWindow.GButton;

            _host.Ui.Run(() => gButton.DisableCommand.Execute(null));
            Assert.IsType<StateDisable>(Mode);
            _host.WaitFor(() => !_host.Underlines().Any(), "no underlines");

            // The tone look (the tones' pictures need WPF, so the test sets it): still the G button.
            _host.Ui.Run(() =>
            {
                gButton.IsEmotionDetectedState = true;
                gButton.ClickCommand.Execute(null);
            });
            Assert.IsType<StateInline>(Mode);
            _host.WaitFor(() => _host.Underlines().Count() == 1, "the underline back");

            _host.Ui.Run(() => gButton.ClickCommand.Execute(null));
            Assert.IsType<StateAssistant>(Mode);
            Assert.True(_host.App.AssistantWindowViewModel.IsOpen);
        }

        [Fact]
        public async Task UnderlineClickWhileThePanelIsOpenSelectsItsCard()
        {
            await AttachAsync("I saw the the cat. It is is late.", 2);
            _host.Ui.Run(() => _host.Windows.FluidWindow.GButton.ClickCommand.Execute(null));
            var assistant = Assert.IsType<StateAssistant>(Mode);
            Assert.Equal("the the", assistant.Controller.GetCurrentAlert().IfNoneUnsafe(() => null).Fields.HighlightText);

            _host.Ui.Run(() => _host.Windows.FluidWindow.Click(Underline("is is")));

            Assert.Same(assistant, Mode);
            Assert.Equal("is is", assistant.Controller.GetCurrentAlert().IfNoneUnsafe(() => null).Fields.HighlightText);
            Assert.Empty(_host.Windows.CardWindows);
        }

        [Fact]
        public async Task InlineCardOpensTheAssistantOnItsAlert()
        {
            await AttachAsync("I saw the the cat. It is is late.", 2);
            _host.Ui.Run(() => _host.Windows.FluidWindow.Click(Underline("is is")));
            var card = Assert.IsType<InlineAlertCardViewModel>(_host.Windows.CardWindows.Single().Card);

            _host.Ui.Run(() => card.OpenAssistantCommand.Execute(null));

            var assistant = Assert.IsType<StateAssistant>(Mode);
            Assert.Equal("is is", assistant.Controller.GetCurrentAlert().IfNoneUnsafe(() => null).Fields.HighlightText);
            Assert.False(_host.Windows.CardWindows.Single().IsShown);
        }

        [Fact]
        public async Task QuitInTheOptionsMenuEndsTheProgram()
        {
            await AttachAsync("I saw the the cat.", 1);
            var quits = 0;
            _host.App.QuitRequested += () => quits++;
            var options = _host.Context.OptionsViewModelProvider.OptionsViewModel;
            _host.Ui.Run(() => options.IsOpen = true);

            _host.Ui.Run(() => options.QuitCommand.Execute(null));

            Assert.Equal(1, quits);
            Assert.False(options.IsOpen);
        }

        [Fact]
        public async Task TypedTriggerListsTheMatchingSnippetsAndThePickedOneIsInserted()
        {
            var field = await AttachAsync("Thanks for writing. Best regards from us.", 0);
            _host.WaitFor(() => _host.Context?.SnippetManager.Find("").Count == 2, "the snippets list");

            field.Select(field.Text.Length, 0);
            field.Type(" \\be");
            _host.WaitFor(() => Mode is StateSnippet, "the snippets offered");
            var snippets = Assert.IsType<SnippetsViewModel>(_host.App.AssistantWindowViewModel.AssistantContent);
            var best = Assert.Single(snippets.Snippets);
            Assert.Equal("Best", best.Name);

            _host.Ui.Run(() => snippets.SelectCommand.Execute(best));

            Assert.Equal("Thanks for writing. Best regards from us. Best regards from us.", field.Text);
            Assert.IsType<StateInline>(Mode);
            Assert.False(_host.App.AssistantWindowViewModel.IsOpen);
            _host.WaitFor(() => _host.Checking.ReceivedOf("feedback")
                .Any(f => (string)f["type"] == "SNIPPET_ACCEPTED" && (string)f["snippetId"] == best.Id), "accepted");
        }
    }
}
