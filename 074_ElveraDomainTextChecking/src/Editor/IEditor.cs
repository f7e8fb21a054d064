using System;
using System.Threading.Tasks;
using DynamicData;
using Elvera.Common.Data;
using Elvera.Domain.Models.Suggestions;
using Elvera.Domain.TextChecking.Suggestions.Feedback;
using Elvera.Utils;
using LanguageExt;

namespace Elvera.Domain.TextChecking.Editor
{
    /// <summary>
    /// The text field being checked: its selection, the highlighted ranges shown over it, and the
    /// changes written into it. A Left result carries why a change was not made.
    /// </summary>
    public interface IEditor
    {
        IObservable<Range> Selection { get; }

        /// <summary>
        /// Receives the highlighted ranges, keyed by their id.
        /// </summary>
        IObserver<IChangeSet<ContextualRangeWithRedrawPriority, string>> RangesChanged { get; }

        Task<Either<string, TextReplacementResult>> ReplaceTextRange(string text, TextRevision revision, Range range, ApplyChangesSource source);

        Task SetSelection(Range range, CursorRepositionDirection direction);

        Task<Either<string, ApplyChangesResult>> ApplyChanges(Suggestion suggestion, FeedbackOrigin origin);
    }
}
