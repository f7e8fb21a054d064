using System;
using DynamicData;
using Elvera.Common.Data;
using Elvera.Domain.Models.Suggestions.TouchTypist;
using LanguageExt;

namespace Elvera.Domain.TextChecking.TouchTypist
{
    /// <summary>
    /// The touch typist's exchange with the checking server: triggers out, suggestions in, and the
    /// shown previews and reverts rebased over later edits.
    /// </summary>
    public interface ITouchTypistService
    {
        IObservable<TouchTypistSuggestion> TouchTypistSuggestion { get; }

        IObservable<IChangeSet<TouchTypistRenderable, string>> TouchTypistRebased { get; }

        /// <summary>
        /// The whole text of this revision has reached the server.
        /// </summary>
        IObservable<TextRevision> TextFullySent { get; }

        /// <summary>
        /// The text has reached the server up to the start of this range only.
        /// </summary>
        IObservable<Range> TextPartialySent { get; }

        void Start();

        void Stop();

        /// <summary>
        /// Asks for a suggestion for the range; without a revision it is asked at once for the
        /// text sent so far.
        /// </summary>
        void SendTriggerMessage(string correlationId, Range range, Option<TextRevision> textRevision);

        void SendTouchTypistActionFeedback(TouchTypistId touchTypistId, TouchTypistActionPayload payload);

        /// <summary>
        /// Keeps these reverts, made at this revision, in line with later edits.
        /// </summary>
        void IncludeRevertsInRebasing(Seq<TouchTypistRevert> reverts, TextRevision textRevision);
    }
}
