using System.Collections.Generic;
using System.Reactive.Subjects;
using Elvera.Common.Data;
using Elvera.Desktop.Main.Controllers.Cheetah;
using Elvera.Desktop.Main.Domain.Cheetah;
using Elvera.Desktop.Main.UserInterface.InlineCard;
using Elvera.Desktop.Main.UserInterface.Popup;
using Elvera.Domain.Cheetah;
using Elvera.Domain.Models.Transforms;
using Elvera.Domain.TextChecking.Cheetah.Models;
using Elvera.UI.Classic.Cheetah;
using LanguageExt;
using Xunit;
using QuillDelta = Elvera.Domain.Models.Transforms.QuillDelta;

namespace Elvera.Tests.DesktopMain
{
    // The type, not the namespace Elvera.Voice.
    using Voice = Elvera.Domain.TextChecking.Cheetah.Models.Voice;

    /// <summary>
    /// AI writing at the selection: the inline controller's prompt card, the Cheetah facade that sends
    /// the prompt to the generation service, and the domain view model that keeps the text to insert.
    /// Nothing in the program starts the inline controller (the field's AI writing pin, which the
    /// card's state only stops), so the test joins the prompt to the facade itself and plays the
    /// generation service, for results of its own making; the card's popup is a recording one, as
    /// WPF does not run.
    /// </summary>
    public class AIWritingInlineTests
    {
        [Fact]
        public void PromptFromTheInlineCardReachesTheGeneratorAndTheNewestResultsFirstInsertIsTheTextToInsert()
        {
            var popup = new RecordingPopup();
            var service = new GeneratorService();
            var facade = new CheetahFacade(service, null, null);
            var domain = new DomainCheetahViewModel();
            using var subscription = domain.Initialize(facade);
            var controller = new CheetahInlineController(popup, new Rect(10, 20, 300, 40));
            controller.PromptSentToAssistant += facade.SendGenerateRequest;

            controller.Start();
            Assert.Equal(new System.Windows.Rect(10, 20, 300, 40), popup.Placement);
            Assert.True(popup.Active);
            var card = Assert.IsType<CheetahInputCardViewModel>(popup.Shown.CardContentViewModel);
            card.Prompt = "Write a thank-you note";
            card.SendPromptToAssistantCommand.Execute(null);
            Assert.Equal(new[] { "Write a thank-you note" }, service.Prompts);
            Assert.Null(domain.GetInsertionText());

            service.Results.OnNext(Delta(new QuillOperation(QuillOperationType.Retain, "ab"),
                new QuillOperation(QuillOperationType.Insert, "Thank you"), new QuillOperation(QuillOperationType.Insert, "!")));
            Assert.Equal("Thank you", domain.GetInsertionText());
            service.Results.OnNext(Delta(new QuillOperation(QuillOperationType.Insert, "Many thanks")));
            Assert.Equal("Many thanks", domain.GetInsertionText());
            service.Results.OnNext(Delta(new QuillOperation(QuillOperationType.Delete, "xy")));
            Assert.Null(domain.GetInsertionText());

            // Stop hides the card and detaches it; a second start forwards each prompt once.
            controller.Stop();
            Assert.Null(popup.Shown);
            card.SendPromptToAssistantCommand.Execute(null);
            Assert.Single(service.Prompts);
            controller.Start();
            card.SendPromptToAssistantCommand.Execute(null);
            Assert.Equal(2, service.Prompts.Count);
        }

        private static GenerateTextResult Delta(params QuillOperation[] operations) =>
            new GenerateTextResult(1, new QuillDelta { Operations = new List<QuillOperation>(operations) });

        private sealed class GeneratorService : ICheetahService
        {
            public List<string> Prompts { get; } = new List<string>();

            public Subject<GenerateTextResult> Results { get; } = new Subject<GenerateTextResult>();

            public System.IObservable<GenerateTextResult> GenerateTextResultReceived => Results;

            public GenerateTextRequest RequestGenerateText(string prompt, Option<string> previousText, CheetahContext context)
            {
                Prompts.Add(prompt);
                return null;
            }

            // The inline card asks for nothing else of the service.
            public System.IObservable<GenerateTextChunk> GenerateTextChunkReceived => null;

            public System.IObservable<CheetahContext> ContextReceived => null;

            public System.IObservable<CheetahUsage> UsageReceived => new Subject<CheetahUsage>();

            public System.IObservable<string> ErrorReceived => null;

            public void StartSession(CheetahEntryPoint entryPoint) => throw new System.NotSupportedException();

            public GenerateTextRequest RequestAction(CheetahActionInfo action, Option<string> previousText, string stateBlob) =>
                throw new System.NotSupportedException();

            public void Interrupt(int promptId) => throw new System.NotSupportedException();

            public void SetVoice(Voice voice) => throw new System.NotSupportedException();

            public void SendFeedback(CheetahFeedbackAction action, int promptId) => throw new System.NotSupportedException();

            public bool InsertText(string text) => throw new System.NotSupportedException();
        }

        private sealed class RecordingPopup : ICardPopupService
        {
            public CardWindowViewModel Shown { get; private set; }

            public System.Windows.Rect Placement { get; private set; }

            public bool Active { get; private set; }

            public void ShowPopup(CardWindowViewModel viewModel, System.Windows.Rect placement)
            {
                Shown = viewModel;
                Placement = placement;
            }

            public void HidePopup()
            {
                Shown = null;
                Active = false;
            }

            public void MakeActive() => Active = Shown != null;
        }
    }
}
