using System;
using System.Linq;
using System.Threading.Tasks;
using Elvera.Desktop.Main.Controllers.OverlayMode.States;
using Elvera.Desktop.Main.UserInterface.Assistant.Enums;
using Elvera.UI.Classic.Cheetah;
using Elvera.UI.Classic.RevisionPopup.ViewModels;
using UIAutomationClient.StandIn;
using Xunit;

namespace Elvera.Tests.DesktopMain
{
    /// <summary>
    /// The AI writing card in the assistant's window over a stand-in text field: what is typed or
    /// clicked in the card goes to the checking stand-in as its "cheetah:" messages, the text it
    /// writes shows in the card and is inserted over the field's selection. The card's view is WPF, so
    /// the card's view model is pressed as the view binds it.
    /// </summary>
    public class AIWritingCardTests : IDisposable
    {
        private readonly DesktopAppHost _host = new DesktopAppHost();

        public void Dispose() => _host.Dispose();

        private async Task<(CheetahAssistantCardViewModel Card, UiNode Field)> OpenCard(string text, int selectionStart, int selectionLength)
        {
            await _host.StartAsync();
            var field = _host.AddField(text);
            field.Select(selectionStart, selectionLength);
            UiDesktop.Focus(field);
            _host.WaitFor(() => _host.Context?.ActiveCheckingContext.SessionContext.IsSome == true
                && (text.Length == 0 || _host.Checking.ReceivedOf("submit_ot").Any()), "the field's checking started");

            // The G button's AI writing button; the user waits until the card shows what the session offers.
            _host.Ui.Run(() => _host.Windows.FluidWindow.GButton.CheetahCommand.Execute(null));
            Assert.IsType<StateCheetahNative>(_host.App.OverlayModeController.CurrentState);
            var panel = _host.App.AssistantWindowViewModel;
            Assert.True(panel.IsOpen);
            Assert.Equal(AssistantPopupType.Cheetah, panel.PopupType);
            var card = Assert.IsType<CheetahAssistantCardViewModel>(panel.AssistantContent);
            _host.WaitFor(() => card.HeaderContent.UsageViewModel.IsPromptsInfoVisible, "usage shown");
            return (card, field);
        }

        private void Send(CheetahAssistantCardViewModel card, string prompt)
        {
            _host.Ui.Run(() =>
            {
                card.Prompt = prompt;
                card.SendPromptToAssistantCommand.Execute(null);
            });
        }

        [Fact]
        public async Task PromptTypedInTheCardShowsTheStandInsTextAndInsertPutsItOverTheSelection()
        {
            var (card, field) = await OpenCard("Thanks for the help. we're really glad it worked", 21, 27);
            Assert.Equal("we're really glad it worked", card.SelectedText);
            _host.WaitFor(() => card.SuggestedActions.Any(), "the selection's actions");

            Send(card, "make it better");
            _host.WaitFor(() => card.HasResult, "the text written");
            Assert.Equal("We're glad it worked.", card.ResultPreview);
            Assert.Equal("make it better", card.HeaderContent.Title);
            _host.WaitFor(() => card.SuggestedActions.Any(action => action.Id == "formal"), "the result's actions");

            // An action suggested with the result writes on from it; rephrase asks for it again; back
            // returns to the text before.
            _host.Ui.Run(() => card.SuggestedActionCommand.Execute(card.SuggestedActions.Single(action => action.Id == "formal")));
            _host.WaitFor(() => card.HasResult && card.ResultPreview == "We are glad it worked.", "the action's text");
            _host.WaitFor(() => card.SuggestedActions.Any(), "the action's result's actions");
            Assert.True(card.HeaderContent.IsBackButtonVisible);
            _host.Ui.Run(() => card.RephraseCommand.Execute(null));
            _host.WaitFor(() => _host.Checking.ReceivedOf("cheetah:generate").Count(m => (string)m["prompt"]["value"] == "formal") == 2,
                "the action asked again");
            _host.WaitFor(() => card.HasResult, "the action's text again");
            _host.Ui.Run(() => card.HeaderContent.BackButtonCommand.Execute(null));
            _host.Ui.Run(() => card.HeaderContent.BackButtonCommand.Execute(null));
            Assert.Equal("We're glad it worked.", card.ResultPreview);
            Assert.False(card.HeaderContent.IsBackButtonVisible);

            _host.Ui.Run(() => card.InsertGeneratedTextCommand.Execute(null));
            _host.WaitFor(() => field.Text == "Thanks for the help. We're glad it worked.", "inserted");
            _host.WaitFor(() => _host.Checking.ReceivedOf("cheetah:feedback").Any(m => (string)m["actionId"] == "insert"), "insert told");

            _host.Ui.Run(() => card.StopGenerateTextCommand.Execute(null));
            _host.WaitFor(() => _host.Checking.ReceivedOf("cheetah:interrupt").Any(), "stop sent");

            _host.Ui.Run(() => card.HeaderContent.CloseAssistantCommand.Execute(CheetahCloseAssistantTrigger.TriggeredByCloseAssitantButton));
            Assert.IsType<StateInline>(_host.App.OverlayModeController.CurrentState);
            Assert.False(_host.App.AssistantWindowViewModel.IsOpen);
        }

        [Fact]
        public async Task APromptWithNothingToWriteFromShowsTheStandInsError()
        {
            var (card, _) = await OpenCard("", 0, 0);

            Send(card, "");
            _host.WaitFor(() => card.ErrorMessage.Length > 0, "the error");
            Assert.Equal("Type what to write, or select the text to rewrite.", card.ErrorMessage);
            Assert.False(card.IsLoadState);
            Assert.False(card.HasResult);
        }
    }
}
