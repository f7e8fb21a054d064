using System;
using Elvera.Common.Reactive;
using Elvera.Domain.TextChecking.Cheetah.Models;
using Elvera.UI.Classic.Cheetah;
using LanguageExt;

namespace Elvera.Domain.Application.View.Cheetah
{
    // The type, not the namespace Elvera.Domain.QuillDelta.
    using QuillDelta = Elvera.Domain.Models.Transforms.QuillDelta;
    // The type, not the namespace Elvera.Voice.
    using Voice = Elvera.Domain.TextChecking.Cheetah.Models.Voice;

    /// <summary>
    /// Handles the Cheetah events the views follow, and what the views ask of the AI writing.
    /// </summary>
    public interface ICheetahViewModel
    {
        /// <summary>
        /// Each generated result, as a delta over the text.
        /// </summary>
        IObservable<QuillDelta> GenerateTextResultReceived { get; }

        /// <summary>
        /// Each request a prompt or an action sent starts, following its text as it arrives.
        /// </summary>
        IObservable<GenerateTextRequest> GenerateTextRequests { get; }

        /// <summary>
        /// The contexts offered: the session's at its start, then each result's.
        /// </summary>
        IObservable<CheetahContext> ContextReceived { get; }

        /// <summary>
        /// None until the service tells the user's usage.
        /// </summary>
        IObservableProperty<Option<CheetahUsage>> CheetahUsage { get; }

        /// <summary>
        /// What went wrong with a request, as the user is told.
        /// </summary>
        IObservable<string> ErrorStream { get; }

        ICheetahUXInteractionTracker UXInteractionTracker { get; }

        ICheetahMetricsTracker CheetahMetricsTracker { get; }

        void SendStartSessionRequest(CheetahEntryPoint entryPoint);

        void SendUserPrompt(string prompt, CheetahContext context, Option<string> previousText);

        void SendAction(CheetahActionInfo action, Option<string> previousText, string stateBlob);

        void SendVoice(Voice voice);

        void StopTextGeneration();

        /// <summary>
        /// False when the result inserts nothing or the field refuses it.
        /// </summary>
        bool InsertGeneratedText(GenerateTextResult result);
    }
}
