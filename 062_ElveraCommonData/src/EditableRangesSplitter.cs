/*
 * Splits a sequence of entities into editable sections, using read-only entities as boundaries
 * between them. Each entity is classified with a caller-supplied predicate. A leading editable run
 * is closed by the first read-only entity, and each editable run between two read-only entities
 * becomes a (start, end) pair. A trailing run is opened by the last read-only entity. The
 * synchronous path stores the entities themselves, while the async path stores clones and disposes
 * each held original once it is superseded.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using LanguageExt;
using static LanguageExt.Prelude;

namespace Elvera.Common.Data {
  public class EditableRangesSplitter<T> where T : class {
    private readonly Func<T, bool> _isReadOnly;
    /// <summary>
    /// Only the async path uses this and _cloneFn; SplitEntities needs just the predicate.
    /// </summary>
    private readonly Action<T> _disposeFn;
    private readonly Func<T, T> _cloneFn;

    public EditableRangesSplitter (Func<T, bool> isReadOnly, Action<T> disposeFn, Func<T, T> cloneFn) {
      _isReadOnly = isReadOnly;
      _disposeFn = disposeFn;
      _cloneFn = cloneFn;
    }

    /// <summary>
    /// The callback receives the 1-based position and the pair that this entity closed, or None,
    /// and is awaited before the next entity is read.
    /// </summary>
    public async Task<EditableRangesSections<T>> SplitEntitiesAsync (IEnumerable<T> entities,
      Func<int, Option<(T, T)>, Task> onEachEntity) {
      var editableRanges = new List<(T, T)> ();
      var fromBeginningTillRange = Option<T>.None;
      var fromRangeTillEnd = Option<T>.None;
      // The latest read-only entity, which is the start of any range the next edit/read transition
      // closes.
      T firstReadOnlyRange = null;
      bool? isFirstParagraphEditable = null;
      bool? isPreviousParagraphReadonly = null;
      var idx = 0;
      foreach (var part in entities) {
        idx++;
        var isReadOnly = _isReadOnly (part);
        if (isFirstParagraphEditable == null) {
          isFirstParagraphEditable = !isReadOnly;
        }
        var editableRange = (Option<(T, T)>)None;
        if (isReadOnly) {
          if (isPreviousParagraphReadonly == null) {
            isFirstParagraphEditable = false;
            firstReadOnlyRange = part;
          } else if (isPreviousParagraphReadonly == true) {
            // read/read
            if (firstReadOnlyRange != null) {
              // Consecutive read-only entities open no range, so the superseded one is released
              // and only the newest is held.
              _disposeFn (firstReadOnlyRange);
            }

            firstReadOnlyRange = part;
          } else {
            // edit/read
            if (isFirstParagraphEditable == true && fromBeginningTillRange.IsNone) {
              // The held entity is still null here, so nothing is disposed.
              fromBeginningTillRange = _cloneFn (part);
            } else if(firstReadOnlyRange != null) {
              // Both ends are cloned, so the stored pair survives the disposal of the held
              // original just below.
              var range = (_cloneFn (firstReadOnlyRange), _cloneFn (part));
              editableRange = range;
              editableRanges.Add (range);
            }

            if (firstReadOnlyRange != null) {
              _disposeFn (firstReadOnlyRange);
            }

            firstReadOnlyRange = part;
          }
        } else {
          if (isPreviousParagraphReadonly == null) {
            isFirstParagraphEditable = true;
          }
        }

        isPreviousParagraphReadonly = isReadOnly;
        await onEachEntity (idx, editableRange).ConfigureAwait (true);
      }

      // A trailing editable run is bounded only by the last read-only entity.
      if (isPreviousParagraphReadonly == false && firstReadOnlyRange != null) {
        fromRangeTillEnd = _cloneFn (firstReadOnlyRange);
      } else if (isFirstParagraphEditable == true && firstReadOnlyRange == null && editableRanges.Count == 0) {
        // edit/edit/.../edit
        return EditableRangesSections<T>.CreateAllParagraphsAreEditable ();
      }

      if (firstReadOnlyRange != null) {
        _disposeFn (firstReadOnlyRange);
      }

      // With empty input or only read-only entities, this is None, an empty list and None.
      return EditableRangesSections<T>.Create (fromBeginningTillRange, editableRanges, fromRangeTillEnd);
    }

    /// <summary>
    /// For E R1 E E R2 R3 E R4 E, the result is begin R1, the ranges (R1,R2) and (R3,R4), and end
    /// R4.
    /// </summary>
    public EditableRangesSections<T> SplitEntities (IEnumerable<T> entities) {
      var editableRanges = new List<(T, T)> ();
      var fromBeginningTillRange = Option<T>.None;
      var fromRangeTillEnd = Option<T>.None;
      T firstReadOnlyRange = null;
      bool? isFirstParagraphEditable = null;
      bool? isPreviousParagraphReadonly = null;
      foreach (var part in entities) {
        var isReadOnly = _isReadOnly (part);
        if (isFirstParagraphEditable == null) {
          isFirstParagraphEditable = !isReadOnly;
        }

        if (isReadOnly) {
          if (isPreviousParagraphReadonly == null) {
            isFirstParagraphEditable = false;
            firstReadOnlyRange = part;
          } else if (isPreviousParagraphReadonly == true) {
            // read/read
            firstReadOnlyRange = part;
          } else {
            // edit/read
            if (isFirstParagraphEditable == true && fromBeginningTillRange.IsNone) {
              fromBeginningTillRange = part;
            } else if(firstReadOnlyRange != null) {
              // The entities are stored by reference, with no cloning.
              editableRanges.Add ((firstReadOnlyRange, part));
            }

            firstReadOnlyRange = part;
          }
        } else {
          if (isPreviousParagraphReadonly == null) {
            isFirstParagraphEditable = true;
          }
        }

        isPreviousParagraphReadonly = isReadOnly;
      }

      if (isPreviousParagraphReadonly == false && firstReadOnlyRange != null) {
        fromRangeTillEnd = firstReadOnlyRange;
      } else if (isFirstParagraphEditable == true && firstReadOnlyRange == null && editableRanges.Count == 0) {
        // edit/edit/.../edit
        return EditableRangesSections<T>.CreateAllParagraphsAreEditable ();
      }

      return EditableRangesSections<T>.Create (fromBeginningTillRange, editableRanges, fromRangeTillEnd);
    }
  }
}
