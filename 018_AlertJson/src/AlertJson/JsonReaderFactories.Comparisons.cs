/*
 * Supplies ordering, equality and hashing for OutcomeScores, TransformJsonAlternativeOp, Emotion
 * and TurnaroundOptionsList, plus small conversions used when reading JSON values. Each comparison
 * is lexicographic: fields are compared in a fixed order and the first nonzero result is returned,
 * so the field order sets the sort order. Methods that take an IComparer or IEqualityComparer pass
 * it into the nested generic comparisons, while the plain variants use the default generic
 * comparer. The two function classes at the end convert between text-transform actions and
 * diff-match-patch Diff values, one class for each direction.
 */
namespace AlertJson {
  using System;
  using System.Collections;
  using System.Diagnostics;
  using DiffMatchPatch;
  using Elvera.Api.Data;
  using Elvera.Batteries.Errors;
  using Elvera.Json;
  using Microsoft.FSharp.Collections;
  using Microsoft.FSharp.Core;


  internal static partial class JsonReaderFactories {
    /// <summary>
    /// Orders by engagement, then tone, then the optional style guide. It covers only the fields
    /// after clarity and correctness, which CompareBoxedOutcomeScores compares before calling this.
    /// </summary>
    internal static int CompareOutcomeScores(IComparer comp, OutcomeScores @this, OutcomeScores objTemp, Unit unitVar) {
      // The relational operators decide ordinary numbers. Only when none of <, > or == holds,
      // which happens when a NaN is involved, does the comparer decide.
      var compareDoubles = new Func<double, double, int>((x, y) => x < y ? -1 : x > y ? 1 : x == y ? 0 : LanguagePrimitives.GenericComparisonWithComparer(comp, x, y));
      var compareOptions = new Func<FSharpOption<double>, FSharpOption<double>, int>((x, y) => LanguagePrimitives.GenericComparisonWithComparer(comp, x, y));
      var i1 = compareDoubles(@this._engagement, objTemp._engagement);
      if (i1 < 0 || 0 < i1) {
        return i1;
      }
      var i2 = compareDoubles(@this._tone, objTemp._tone);
      if (i2 < 0 || 0 < i2) {
        return i2;
      }
      return compareOptions(@this._styleGuide, objTemp._styleGuide);
    }

    /// <summary>
    /// Full ordering: clarity, then correctness, then the remaining fields through
    /// CompareOutcomeScores. obj is only tested for null, and the fields are read from objTemp, not
    /// from obj.
    /// </summary>
    internal static int CompareBoxedOutcomeScores(IComparer comp, OutcomeScores @this, object obj, OutcomeScores objTemp, Unit unitVar) {
      if ((OutcomeScores) obj != null) {
        var compareDoubles = new Func<double, double, int>((x, y) => x < y ? -1 : x > y ? 1 : x == y ? 0 : LanguagePrimitives.GenericComparisonWithComparer(comp, x, y));
        var i1 = compareDoubles(@this._clarity, objTemp._clarity);
        if (i1 < 0 || 0 < i1) {
          return i1;
        }
        var i2 = compareDoubles(@this._correctness, objTemp._correctness);
        if (i2 < 0 || 0 < i2) {
          return i2;
        }
        var i3 = CompareOutcomeScores(comp, @this, objTemp, null);
        return i3 < 0 || 0 < i3 ? i3 : 0;
      }

      // A null other value sorts this instance after it.
      return 1;
    }

    internal static bool EqualsOutcomeScores(OutcomeScores @this, OutcomeScores obj, Unit unitVar) {
      // Unlike ==, this treats two NaNs as equal, so a score holding NaN still equals itself.
      // Equality checks all five fields, clarity and correctness included.
      var equalsDoubles = new Func<double, double, bool>((x, y) => x == y || (double.IsNaN(x) && double.IsNaN(y)));
      return equalsDoubles(@this._clarity, obj._clarity) && equalsDoubles(@this._correctness, obj._correctness) && equalsDoubles(@this._engagement, obj._engagement) && equalsDoubles(@this._tone, obj._tone) && LanguagePrimitives.GenericEqualityER(@this._styleGuide, obj._styleGuide);
    }

    internal static int CompareTransformJsonAlternativeOp(TransformJsonAlternativeOp @this, TransformJsonAlternativeOp obj, Unit unitVar) {
      var @object = @this;
      if (@object is TransformJsonAlternativeOp.Insert) {
        var insert = (TransformJsonAlternativeOp.Insert) @this;
        var insert2 = (TransformJsonAlternativeOp.Insert) obj;
        // Ordinal comparison ranks by UTF-16 code units, so "B" sorts before "a".
        var num = string.CompareOrdinal(insert._insert, insert2._insert);
        return num < 0 || 0 < num ? num : LanguagePrimitives.GenericComparisonWithComparer(LanguagePrimitives.GenericComparer, insert._attributes, insert2._attributes);
      }

      if (@object is TransformJsonAlternativeOp.Delete) {
        var delete = (TransformJsonAlternativeOp.Delete) @this;
        var delete2 = (TransformJsonAlternativeOp.Delete) obj;
        var num2 = delete._delete;
        var num3 = delete2._delete;
        // For example, deleting 3 against deleting 5 gives -1. Equal counts fall through to the
        // attributes.
        var num4 = num2 < num3 ? -1 : num2 > num3 ? 1 : 0;
        int i;
        if (num4 < 0 || 0 < num4) {
          i = num4;
        } else {
          i = LanguagePrimitives.GenericComparisonWithComparer(LanguagePrimitives.GenericComparer, delete._attributes, delete2._attributes);
        }

        return i;
      }

      // Anything that is neither Insert nor Delete is handled as Retain.
      var retain = (TransformJsonAlternativeOp.Retain) @this;
      var retain2 = (TransformJsonAlternativeOp.Retain) obj;
      var num5 = retain._retain;
      var num6 = retain2._retain;
      var num7 = num5 < num6 ? -1 : num5 > num6 ? 1 : 0;
      int i2;
      if (num7 < 0 || 0 < num7) {
        i2 = num7;
      } else {
        i2 = LanguagePrimitives.GenericComparisonWithComparer(LanguagePrimitives.GenericComparer, retain._attributes, retain2._attributes);
      }

      return i2;
    }

    /// <summary>
    /// Same ordering as CompareTransformJsonAlternativeOp, but attributes are compared with the
    /// supplied comp rather than the default generic comparer. Text and counts still use ordinal
    /// and numeric comparison.
    /// </summary>
    internal static int CompareTransformJsonAlternativeOpWithComparer(IComparer comp, TransformJsonAlternativeOp @this, TransformJsonAlternativeOp objTemp, Unit unitVar) {
      var @object = @this;
      if (@object is TransformJsonAlternativeOp.Insert) {
        var insert = (TransformJsonAlternativeOp.Insert) @this;
        var insert2 = (TransformJsonAlternativeOp.Insert) objTemp;
        var num = string.CompareOrdinal(insert._insert, insert2._insert);
        return num < 0 || 0 < num ? num : LanguagePrimitives.GenericComparisonWithComparer(comp, insert._attributes, insert2._attributes);
      }

      if (@object is TransformJsonAlternativeOp.Delete) {
        var delete = (TransformJsonAlternativeOp.Delete) @this;
        var delete2 = (TransformJsonAlternativeOp.Delete) objTemp;
        var num2 = delete._delete;
        var num3 = delete2._delete;
        var num4 = num2 < num3 ? -1 : num2 > num3 ? 1 : 0;
        int i;
        if (num4 < 0 || 0 < num4) {
          i = num4;
        } else {
          i = LanguagePrimitives.GenericComparisonWithComparer(comp, delete._attributes, delete2._attributes);
        }

        return i;
      }

      var retain = (TransformJsonAlternativeOp.Retain) @this;
      var retain2 = (TransformJsonAlternativeOp.Retain) objTemp;
      var num5 = retain._retain;
      var num6 = retain2._retain;
      var num7 = num5 < num6 ? -1 : num5 > num6 ? 1 : 0;
      int i2;
      if (num7 < 0 || 0 < num7) {
        i2 = num7;
      } else {
        i2 = LanguagePrimitives.GenericComparisonWithComparer(comp, retain._attributes, retain2._attributes);
      }

      return i2;
    }

    /// <summary>
    /// Seeds the hash with the case tag (Insert 0, Delete 1, Retain 2), so ops with equal payloads
    /// but different cases start from different values. It then mixes in the attributes and the
    /// payload with hash = C + (value + (hash &lt;&lt; 6) + (hash &gt;&gt; 2)).
    /// </summary>
    internal static int HashTransformJsonAlternativeOp(IEqualityComparer comp, TransformJsonAlternativeOp @this, Unit unitVar) {
      var hash = 0;
      var @object = @this;
      if (@object is TransformJsonAlternativeOp.Delete) {
        var delete = (TransformJsonAlternativeOp.Delete) @this;
        hash = 1;
        // Worked example: seed 1 gives (1 << 6) + (1 >> 2) = 64 + 0 = 64, so this step yields C +
        // attributesHash + 64.
        hash = -1640531527 + (LanguagePrimitives.GenericHashWithComparer(comp, delete._attributes) + ((hash << 6) + (hash >> 2)));
        hash = -1640531527 + (delete._delete + ((hash << 6) + (hash >> 2)));
        return hash;
      }

      if (@object is TransformJsonAlternativeOp.Retain) {
        var retain = (TransformJsonAlternativeOp.Retain) @this;
        hash = 2;
        hash = -1640531527 + (LanguagePrimitives.GenericHashWithComparer(comp, retain._attributes) + ((hash << 6) + (hash >> 2)));
        hash = -1640531527 + (retain._retain + ((hash << 6) + (hash >> 2)));
        return hash;
      }

      var insert = (TransformJsonAlternativeOp.Insert) @this;
      hash = 0;
      hash = -1640531527 + (LanguagePrimitives.GenericHashWithComparer(comp, insert._attributes) + ((hash << 6) + (hash >> 2)));
      // A null insert text contributes 0 instead of throwing.
      hash = -1640531527 + ((insert._insert?.GetHashCode() ?? 0) + ((hash << 6) + (hash >> 2)));
      return hash;
    }

    /// <summary>
    /// Returns false for objects that are not ops and for ops of different cases. The tag numbers
    /// match the hash seeds, and attributes use the same comp in both methods, so ops that compare
    /// equal also hash alike.
    /// </summary>
    internal static bool EqualsTransformJsonAlternativeOp(TransformJsonAlternativeOp @this, object obj, IEqualityComparer comp, Unit unitVar) {
      if (obj is TransformJsonAlternativeOp obj2) {
        int index;
        if (@this is TransformJsonAlternativeOp.Retain) {
          index = 2;
        } else if (@this is TransformJsonAlternativeOp.Delete) {
          index = 1;
        } else {
          index = 0;
        }

        int index2;
        if (obj2 is TransformJsonAlternativeOp.Retain) {
          index2 = 2;
        } else if (obj2 is TransformJsonAlternativeOp.Delete) {
          index2 = 1;
        } else {
          index2 = 0;
        }

        if (index == index2) {
          var @object = @this;
          if (@object is TransformJsonAlternativeOp.Delete) {
            var delete = (TransformJsonAlternativeOp.Delete) @this;
            var delete2 = (TransformJsonAlternativeOp.Delete) obj2;
            return delete._delete == delete2._delete && LanguagePrimitives.GenericEqualityWithComparer(comp, delete._attributes, delete2._attributes);
          }

          if (@object is TransformJsonAlternativeOp.Retain) {
            var retain = (TransformJsonAlternativeOp.Retain) @this;
            var retain2 = (TransformJsonAlternativeOp.Retain) obj2;
            return retain._retain == retain2._retain && LanguagePrimitives.GenericEqualityWithComparer(comp, retain._attributes, retain2._attributes);
          }

          var insert = (TransformJsonAlternativeOp.Insert) @this;
          var insert2 = (TransformJsonAlternativeOp.Insert) obj2;
          // Static string.Equals is ordinal and accepts nulls, so two null texts count as equal.
          return string.Equals(insert._insert, insert2._insert) && LanguagePrimitives.GenericEqualityWithComparer(comp, insert._attributes, insert2._attributes);
        }

        return false;
      }

      return false;
    }

    /// <summary>
    /// Passes an Error through unchanged and widens an Ok value; for example, Ok 3 becomes Ok 3.0.
    /// </summary>
    internal static Result<double, JsonError> ConvertIntResultToDouble(Result<int, JsonError> result) {
      if (result is Result<int, JsonError>.Error) {
        var error = (Result<int, JsonError>.Error) result;
        return Result<double, JsonError>.NewError(error.Item);
      }

      var ok = (Result<int, JsonError>.Ok) result;
      var item = ok.Item;
      return Result<double, JsonError>.NewOk((double) item);
    }

    /// <summary>
    /// Orders by name (ordinal), then confidence, then brand tone label, then brand tone
    /// description, and stops at the first difference.
    /// </summary>
    internal static int CompareEmotion(Emotion @this, Emotion obj, Unit unitVar) {
      var i1 = string.CompareOrdinal(@this._name, obj._name);
      if (i1 < 0 || 0 < i1) {
        return i1;
      }
      // A NaN confidence falls through to the generic comparer, because none of the operators
      // holds.
      var i2 = @this._confidence < obj._confidence ? -1 : @this._confidence > obj._confidence ? 1 : @this._confidence == obj._confidence ? 0 : LanguagePrimitives.GenericComparisonWithComparer(LanguagePrimitives.GenericComparer, @this._confidence, obj._confidence);
      if (i2 < 0 || 0 < i2) {
        return i2;
      }
      var i3 = LanguagePrimitives.GenericComparisonWithComparer(LanguagePrimitives.GenericComparer, @this._brandToneLabel, obj._brandToneLabel);
      if (i3 < 0 || 0 < i3) {
        return i3;
      }
      return LanguagePrimitives.GenericComparisonWithComparer(LanguagePrimitives.GenericComparer, @this._brandToneDescription, obj._brandToneDescription);
    }

    /// <summary>
    /// Same order as CompareEmotion, but the confidence fallback and the brand tone fields use the
    /// supplied comp.
    /// </summary>
    internal static int CompareEmotionWithComparer(IComparer comp, Emotion @this, Emotion objTemp, Unit unitVar) {
      var i1 = string.CompareOrdinal(@this._name, objTemp._name);
      if (i1 < 0 || 0 < i1) {
        return i1;
      }
      var i2 = @this._confidence < objTemp._confidence ? -1 : @this._confidence > objTemp._confidence ? 1 : @this._confidence == objTemp._confidence ? 0 : LanguagePrimitives.GenericComparisonWithComparer(comp, @this._confidence, objTemp._confidence);
      if (i2 < 0 || 0 < i2) {
        return i2;
      }
      var i3 = LanguagePrimitives.GenericComparisonWithComparer(comp, @this._brandToneLabel, objTemp._brandToneLabel);
      if (i3 < 0 || 0 < i3) {
        return i3;
      }
      return LanguagePrimitives.GenericComparisonWithComparer(comp, @this._brandToneDescription, objTemp._brandToneDescription);
    }

    /// <summary>
    /// Only the exact, case-sensitive string NOT_FIXED maps to a value. Anything else, including
    /// null or "not_fixed", is formatted into "Unknown value: " followed by the input and handed to
    /// HintErrorReader, and that reader's result is returned.
    /// </summary>
    internal static JsonReader<AlertRemovedHint> ParseAlertRemovedHint(string value) {
      if (string.Equals(value, "NOT_FIXED")) {
        var alertRemovedHint = AlertRemovedHint.NotFixed;
        return JsonReader<AlertRemovedHint>.NewJsonReader(new OkHintResult(alertRemovedHint));
      }

      var format = new PrintfFormat<FSharpFunc<string, JsonReader<AlertRemovedHint>>, Unit, string, JsonReader<AlertRemovedHint>, string>("Unknown value: %s");
      var func = PrintfModule.PrintFormatToStringThen<JsonReader<AlertRemovedHint>, FSharpFunc<string, JsonReader<AlertRemovedHint>>>(new HintErrorReader(), format);
      return func.Invoke(value);
    }

    /// <summary>
    /// Compares the five optional slots from the shortest turnaround to the longest, instant first
    /// and three days last. The first slot that differs decides.
    /// </summary>
    internal static int CompareTurnaroundOptionsList(TurnaroundOptionsList @this, TurnaroundOptionsList obj, Unit unitVar) {
      var compare = new Func<FSharpOption<TurnaroundOption>, FSharpOption<TurnaroundOption>, int>((x, y) => LanguagePrimitives.GenericComparisonWithComparer(LanguagePrimitives.GenericComparer, x, y));
      var i1 = compare(@this._instant, obj._instant);
      if (i1 < 0 || 0 < i1) {
        return i1;
      }
      var i2 = compare(@this._threeHours, obj._threeHours);
      if (i2 < 0 || 0 < i2) {
        return i2;
      }
      var i3 = compare(@this._sixHours, obj._sixHours);
      if (i3 < 0 || 0 < i3) {
        return i3;
      }
      var i4 = compare(@this._twentyFourHours, obj._twentyFourHours);
      return i4 < 0 || 0 < i4 ? i4 : compare(@this._threeDays, obj._threeDays);
    }

    /// <summary>
    /// Same slot order, with the supplied comp used for each optional value.
    /// </summary>
    internal static int CompareTurnaroundOptionsListWithComparer(IComparer comp, TurnaroundOptionsList @this, TurnaroundOptionsList objTemp, Unit unitVar) {
      var compare = new Func<FSharpOption<TurnaroundOption>, FSharpOption<TurnaroundOption>, int>((x, y) => LanguagePrimitives.GenericComparisonWithComparer(comp, x, y));
      var i1 = compare(@this._instant, objTemp._instant);
      if (i1 < 0 || 0 < i1) {
        return i1;
      }
      var i2 = compare(@this._threeHours, objTemp._threeHours);
      if (i2 < 0 || 0 < i2) {
        return i2;
      }
      var i3 = compare(@this._sixHours, objTemp._sixHours);
      if (i3 < 0 || 0 < i3) {
        return i3;
      }
      var i4 = compare(@this._twentyFourHours, objTemp._twentyFourHours);
      return i4 < 0 || 0 < i4 ? i4 : compare(@this._threeDays, objTemp._threeDays);
    }

    /// <summary>
    /// Returns the first option in list order that the matcher built from opt accepts, or None when
    /// the list is empty or nothing matches.
    /// </summary>
    internal static FSharpOption<TurnaroundOption> TryFindTurnaroundOption(FSharpList<TurnaroundOption> options, TurnaroundOptionType opt) {
      return ListModule.TryFind<TurnaroundOption>(new TurnaroundOptionMatcher(opt), options);
    }

    /// <summary>
    /// Folding with a null seed means None yields null. A Some value passes the seed and the value
    /// to OptionToStringFunc.
    /// </summary>
    internal static string OptionToStringOrNull<T>(FSharpOption<T> value) {
      return OptionModule.Fold<T, string>(new OptionToStringFunc<T>(), null, value);
    }

    /// <summary>
    /// Maps each action case onto the Diff operation of the same meaning and keeps the text.
    /// DiffToTextActionFunc is its inverse.
    /// </summary>
    [Serializable]
    internal sealed class TextActionToDiffFunc : FSharpFunc<TextTransformAction, Diff> {
      [DebuggerNonUserCode]
      internal TextActionToDiffFunc() {
      }

      public override Diff Invoke(TextTransformAction action) {
        var @object = action;
        if (@object is TextTransformAction.Delete) {
          var delete = (TextTransformAction.Delete) action;
          return new Diff(Operation.DELETE, delete._text);
        }

        if (@object is TextTransformAction.Equal) {
          var equal = (TextTransformAction.Equal) action;
          return new Diff(Operation.EQUAL, equal._text);
        }

        // Any action that is neither Delete nor Equal is treated as Insert.
        var insert = (TextTransformAction.Insert) action;
        return new Diff(Operation.INSERT, insert._text);
      }
    }

    [Serializable]
    internal sealed partial class DiffToTextActionFunc : FSharpFunc<Diff, TextTransformAction> {
      [DebuggerNonUserCode]
      internal DiffToTextActionFunc() {
      }

      /// <summary>
      /// Any operation other than DELETE or EQUAL becomes an Insert, so a round trip through
      /// TextActionToDiffFunc keeps both the kind and the text.
      /// </summary>
      public override TextTransformAction Invoke(Diff diff) {
        switch (diff.operation) {
          case Operation.DELETE:
            return TextTransformAction.NewDelete(diff.text);
          case Operation.EQUAL:
            return TextTransformAction.NewEqual(diff.text);
          default:
            return TextTransformAction.NewInsert(diff.text);
        }
      }
    }
  }
}
