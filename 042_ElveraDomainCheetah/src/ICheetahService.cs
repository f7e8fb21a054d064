using System;
using Elvera.Domain.TextChecking.Cheetah.Models;
using LanguageExt;

namespace Elvera.Domain.Cheetah
{
    // The type, not the namespace Elvera.Voice that this namespace would find first.
    using Voice = Elvera.Domain.TextChecking.Cheetah.Models.Voice;

    /// <summary>
    /// The AI writing service of one field: a session opened for the field, prompts and actions
    /// whose text comes back in pieces and then whole, the voice to write in, and feedback on what
    /// the user did with the text.
    /// </summary>
    public interface ICheetahService
    {
        /// <summary>
        /// Each streamed piece of a prompt's text, by the prompt's id.
        /// </summary>
        IObservable<GenerateTextChunk> GenerateTextChunkReceived { get; }

        /// <summary>
        /// Results from requests arrive here, not as return values.
        /// </summary>
        IObservable<GenerateTextResult> GenerateTextResultReceived { get; }

        /// <summary>
        /// The contexts the service offers: the session's at its start, then each result's.
        /// </summary>
        IObservable<CheetahContext> ContextReceived { get; }

        IObservable<CheetahUsage> UsageReceived { get; }

        /// <summary>
        /// What the service says went wrong with a request, as the user is told.
        /// </summary>
        IObservable<string> ErrorReceived { get; }

        void StartSession(CheetahEntryPoint entryPoint);

        /// <summary>
        /// Sends the prompt, following up on the previous text and context when given; the request
        /// follows its text from the first piece on.
        /// </summary>
        GenerateTextRequest RequestGenerateText(string prompt, Option<string> previousText = default, CheetahContext context = null);

        GenerateTextRequest RequestAction(CheetahActionInfo action, Option<string> previousText, string stateBlob);

        /// <summary>
        /// Stops the generation of the prompt's text.
        /// </summary>
        void Interrupt(int promptId);

        void SetVoice(Voice voice);

        /// <summary>
        /// Tells what the user did with the text of the prompt's result.
        /// </summary>
        void SendFeedback(CheetahFeedbackAction action, int promptId);

        /// <summary>
        /// Puts the text in place of the field's selection; false when the field refuses it.
        /// </summary>
        bool InsertText(string text);
    }
}
