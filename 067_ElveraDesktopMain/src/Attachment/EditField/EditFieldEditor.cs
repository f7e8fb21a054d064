using System;
using System.Reactive.Linq;
using System.Threading.Tasks;
using DynamicData;
using Elvera.Common.Data;
using Elvera.Domain.Models.Suggestions;
using Elvera.Domain.TextChecking.Editor;
using Elvera.Domain.TextChecking.Suggestions.Feedback;
using Elvera.Utils;
using LanguageExt;
using static LanguageExt.Prelude;

namespace Elvera.Desktop.Attachment.EditField
{
    /// <summary>
    /// The attached field as the checking domain edits it: its selection, the ranges shown over
    /// it, and the changes written into it through the field's controller. A change is written
    /// only into the revision of the text it was made for.
    /// </summary>
    public sealed class EditFieldEditor : IEditor
    {
        private readonly IEditFieldController _editField;
        private readonly SourceCache<ContextualRangeWithRedrawPriority, string> _ranges =
            new SourceCache<ContextualRangeWithRedrawPriority, string>(range => range.ContextualRange.GetId());

        public EditFieldEditor(IEditFieldController editField)
        {
            _editField = editField;
            Selection = Observable.FromEvent<Elvera.Common.Batteries.Events.Event, Unit>(
                    handler => () => handler(unit), handler => editField.SelectionChanged += handler,
                    handler => editField.SelectionChanged -= handler)
                .StartWith(unit)
                .Select(_ => editField.Selection)
                .Where(selection => selection.IsSome)
                .Select(selection => selection.IfNone(new Range(0, 0)));
            RangesChanged = System.Reactive.Observer.Create<IChangeSet<ContextualRangeWithRedrawPriority, string>>(
                changes => _ranges.Edit(updater => updater.Clone(changes)));
        }

        public IObservable<Range> Selection { get; }

        public IObserver<IChangeSet<ContextualRangeWithRedrawPriority, string>> RangesChanged { get; }

        /// <summary>
        /// The highlighted ranges as they are now, keyed by their id.
        /// </summary>
        public IObservableCache<ContextualRangeWithRedrawPriority, string> Ranges => _ranges;

        public Task<Either<string, TextReplacementResult>> ReplaceTextRange(string text, TextRevision revision, Range range,
            ApplyChangesSource source)
        {
            if (_editField.Text.CurrentText.Revision != revision)
            {
                return Task.FromResult(Left<string, TextReplacementResult>("The text has changed since the replacement was made"));
            }

            var status = _editField.Replace(range, text, OriginOf(source)) ? TextReplacementStatus.Success : TextReplacementStatus.Fail;
            return Task.FromResult(Right<string, TextReplacementResult>(new TextReplacementResult(status)));
        }

        public Task SetSelection(Range range, CursorRepositionDirection direction)
        {
            _editField.Select(range);
            return Task.CompletedTask;
        }

        public Task<Either<string, ApplyChangesResult>> ApplyChanges(Suggestion suggestion, FeedbackOrigin origin)
        {
            var taken = _editField.Replace(suggestion.Range, suggestion.Replacement, new TextChangeOriginByTouchTypist());
            return Task.FromResult(Right<string, ApplyChangesResult>(
                new ApplyChangesResult(new TextReplacementResult(taken ? TextReplacementStatus.Success : TextReplacementStatus.Fail))));
        }

        private static TextChangeOrigin OriginOf(ApplyChangesSource source) =>
            source == ApplyChangesSource.vBarGenerated ? new TextChangeOriginByUser() : new TextChangeOriginByTouchTypist();
    }
}
