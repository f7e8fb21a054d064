/*
 * Supplies structural ordering, equality and hashing for alert records, along with a base-36
 * integer formatter. Each ordering walks fields in a fixed sequence and returns the first nonzero
 * result. It passes control stage by stage from CompareBaseProperties through the numeric and
 * string stages to the optional stage. A parallel chain of With variants threads a caller's
 * IComparer into the option-typed fields. Equality splits across AreBasePropertiesEqual and
 * AreOptionalPropertiesEqual, and GetExtraPropertiesHash folds the same eighteen fields those two
 * compare. The Unit parameters carry no data and callers pass null.
 */
using System.Collections;
using Elvera.Api.Data;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;

namespace AlertJson {
  static partial class JsonReaderFactories {
    /// <summary>
    /// Added into the running hash at every CombineHash step, so changing it changes every hash
    /// value this class produces.
    /// </summary>
    private const int HashSeed = -1640531527;

    /// <summary>
    /// Returns exactly -1, 0 or 1 and never subtracts, so extreme values such as int.MinValue
    /// against 1 cannot overflow into a wrong sign.
    /// </summary>
    private static int CompareInts(int left, int right) {
      if (left < right) {
        return -1;
      }
      return left > right ? 1 : 0;
    }

    /// <summary>
    /// Maps false to 0 and true to 1, so false orders before true.
    /// </summary>
    private static int CompareBools(bool left, bool right) {
      return CompareInts(left ? 1 : 0, right ? 1 : 0);
    }

    /// <summary>
    /// The three ordinary tests settle every pair without NaN. The final call is reached only when
    /// at least one operand is NaN, and it lets F#'s generic comparer decide that pair.
    /// </summary>
    private static int CompareDoubles(double left, double right) {
      if (left < right) {
        return -1;
      }
      if (left > right) {
        return 1;
      }
      if (left == right) {
        return 0;
      }
      return LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<double>(LanguagePrimitives.GenericComparer, left, right);
    }

    /// <summary>
    /// Adds value, hash shifted left 6 and hash arithmetic-shifted right 2, then HashSeed. For
    /// example, CombineHash(0, 1) = HashSeed + 1 = -1640531526. The sum can exceed the int range
    /// and wraps outside a checked context. The fold depends on call order, so reordering steps in
    /// GetExtraPropertiesHash changes the results.
    /// </summary>
    private static int CombineHash(int hash, int value) {
      return HashSeed + (value + ((hash << 6) + (hash >> 2)));
    }

    /// <summary>
    /// A null string hashes to 0 instead of throwing, which fits static string.Equals treating two
    /// nulls as equal.
    /// </summary>
    private static int StringHash(string value) {
      return value != null ? value.GetHashCode() : 0;
    }

    /// <summary>
    /// Orders Insert before Delete: each side gets tag 1 if it is a Delete and 0 otherwise, and
    /// differing tags return their difference. For example, an Insert at position 9 against a
    /// Delete at position 2 gives 0 - 1 = -1, so position is never consulted across kinds.
    /// </summary>
    private static int CompareActions(CapiTextTransformAction @this, CapiTextTransformAction obj) {
      int thisTag = @this is CapiTextTransformAction.Delete ? 1 : 0;
      int objTag = obj is CapiTextTransformAction.Delete ? 1 : 0;
      if (thisTag != objTag) {
        return thisTag - objTag;
      }
      // Equal tags mean both sides are the same kind, so the cast of obj follows the cast of this.
      // Within a kind, position decides first and an ordinal text comparison breaks ties.
      var thisInsert = @this as CapiTextTransformAction.Insert;
      if (thisInsert != null) {
        var objInsert = (CapiTextTransformAction.Insert)obj;
        int byInsertPosition = CompareInts(thisInsert._position, objInsert._position);
        if (byInsertPosition != 0) {
          return byInsertPosition;
        }
        return string.CompareOrdinal(thisInsert._text, objInsert._text);
      }
      var thisDelete = (CapiTextTransformAction.Delete)@this;
      var objDelete = (CapiTextTransformAction.Delete)obj;
      int byDeletePosition = CompareInts(thisDelete._position, objDelete._position);
      if (byDeletePosition != 0) {
        return byDeletePosition;
      }
      return string.CompareOrdinal(thisDelete._text, objDelete._text);
    }

    /// <summary>
    /// This and the Fast variant both delegate to CompareActions and return the same result; the
    /// Unit argument is ignored.
    /// </summary>
    internal static int CompareTextTransformActions(CapiTextTransformAction @this, CapiTextTransformAction obj, Unit unitVar) {
      return CompareActions(@this, obj);
    }

    internal static int CompareTextTransformActionsFast(CapiTextTransformAction @this, CapiTextTransformAction objTemp, Unit unitVar) {
      return CompareActions(@this, objTemp);
    }

    /// <summary>
    /// Conses each digit onto the front, least significant first, so the finished list reads most
    /// significant first and any chars already in digits end up after the new ones. For example, 71
    /// gives 71 % 36 = 35 ('z'), then 1 ('1'), producing "1z".
    /// </summary>
    internal static FSharpList<char> EncodeBase36Chars(FSharpList<char> digits, int value) {
      const string alphabet = "0123456789abcdefghijklmnopqrstuvwxyz";
      // Zero with nothing accumulated would skip the loop and return an empty list, so it yields
      // "0" instead.
      if (digits.IsEmpty && value == 0) {
        return FSharpList<char>.Cons('0', FSharpList<char>.Empty);
      }
      // The sign is captured before the loop drives value to 0.
      var negative = value < 0;
      while (value != 0) {
        // C# % keeps the dividend's sign, so negative values give remainders from -35 to 0 and
        // Math.Abs maps them onto the alphabet. Taking Abs of the remainder rather than of value
        // keeps int.MinValue working. For example, -71 gives -35 ('z'), then -71 / 36 = -1 gives
        // '1', and the sign makes "-1z".
        digits = FSharpList<char>.Cons(alphabet[System.Math.Abs(value % alphabet.Length)], digits);
        value = value / alphabet.Length;
      }
      return negative ? FSharpList<char>.Cons('-', digits) : digits;
    }

    /// <summary>
    /// Starts from an empty accumulator and copies the list into a char array to build the string.
    /// </summary>
    internal static string ToBase36String(int x) {
      return new string(ArrayModule.OfList(EncodeBase36Chars(FSharpList<char>.Empty, x)));
    }

    /// <summary>
    /// Fixes the comparer to F#'s default generic comparer and enters the final stage of the
    /// ordering directly.
    /// </summary>
    internal static int CompareOptionalProperties(AlertExtraProperties @this, AlertExtraProperties obj, Unit unitVar) {
      return CompareOptionalPropertiesWith(LanguagePrimitives.GenericComparer, @this, obj, null);
    }

    /// <summary>
    /// A positive n is a decision already made by the progress comparison and is returned
    /// unchanged. CompareNumericProperties returns negatives itself, so only zero falls through
    /// from it to the four strings. string.CompareOrdinal orders by char code and places null
    /// before any non-null string.
    /// </summary>
    internal static int CompareStringProperties(AlertExtraProperties @this, AlertExtraProperties obj, int n, Unit unitVar) {
      if (n > 0) {
        return n;
      }
      int result = string.CompareOrdinal(@this._progressMessage, obj._progressMessage);
      if (result != 0) {
        return result;
      }
      result = string.CompareOrdinal(@this._reference_apa, obj._reference_apa);
      if (result != 0) {
        return result;
      }
      result = string.CompareOrdinal(@this._reference_chicago, obj._reference_chicago);
      if (result != 0) {
        return result;
      }
      result = string.CompareOrdinal(@this._reference_mla, obj._reference_mla);
      if (result != 0) {
        return result;
      }
      return CompareOptionalProperties(@this, obj, null);
    }

    /// <summary>
    /// Compares two flags, then percent, then the optional progress. A negative progress result
    /// returns here, while zero or positive goes on to CompareStringProperties, which returns a
    /// positive one at once. Either way, the first nonzero field result wins, and None orders
    /// before Some.
    /// </summary>
    internal static int CompareNumericProperties(AlertExtraProperties @this, AlertExtraProperties obj, Unit unitVar) {
      int result = CompareBools(@this._did_you_mean, obj._did_you_mean);
      if (result != 0) {
        return result;
      }
      result = CompareBools(@this._free_premium, obj._free_premium);
      if (result != 0) {
        return result;
      }
      result = CompareInts(@this._percent, obj._percent);
      if (result != 0) {
        return result;
      }
      result = LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<FSharpOption<double>>(LanguagePrimitives.GenericComparer, @this._progress, obj._progress);
      if (result < 0) {
        return result;
      }
      return CompareStringProperties(@this, obj, result, null);
    }

    /// <summary>
    /// Entry point of the default ordering: priority, source title, source URL and the show-title
    /// flag, then the later stages. For example, priorities 2 and 5 return -1 without reading any
    /// other field.
    /// </summary>
    internal static int CompareBaseProperties(AlertExtraProperties @this, AlertExtraProperties obj, Unit unitVar) {
      int result = CompareInts(@this._priority, obj._priority);
      if (result != 0) {
        return result;
      }
      result = string.CompareOrdinal(@this._source_title, obj._source_title);
      if (result != 0) {
        return result;
      }
      result = string.CompareOrdinal(@this._source_url, obj._source_url);
      if (result != 0) {
        return result;
      }
      result = CompareBools(@this._show_title, obj._show_title);
      if (result != 0) {
        return result;
      }
      return CompareNumericProperties(@this, obj, null);
    }

    /// <summary>
    /// Final stage and the only place comp touches the optional fields here; emogenie still goes
    /// through CompareBools. Its result is returned as-is, so it is the last tie-breaker.
    /// </summary>
    internal static int CompareOptionalPropertiesWith(IComparer comp, AlertExtraProperties @this, AlertExtraProperties objTemp, Unit unitVar) {
      int result = LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<FSharpOption<bool>>(comp, @this._add_to_dict, objTemp._add_to_dict);
      if (result != 0) {
        return result;
      }
      result = LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<FSharpOption<string>>(comp, @this._voxCompanyName, objTemp._voxCompanyName);
      if (result != 0) {
        return result;
      }
      result = LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<FSharpOption<string>>(comp, @this._voxLogoUrl, objTemp._voxLogoUrl);
      if (result != 0) {
        return result;
      }
      result = CompareBools(@this._emogenie, objTemp._emogenie);
      if (result != 0) {
        return result;
      }
      return LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<FSharpOption<bool>>(comp, @this._full_sentence_rewrite, objTemp._full_sentence_rewrite);
    }

    /// <summary>
    /// Same order and positive-n shortcut as CompareStringProperties, but it ends in
    /// CompareOptionalPropertiesWith so comp reaches the option fields.
    /// </summary>
    internal static int CompareStringPropertiesWith(IComparer comp, AlertExtraProperties @this, AlertExtraProperties objTemp, int n, Unit unitVar) {
      if (n > 0) {
        return n;
      }
      int result = string.CompareOrdinal(@this._progressMessage, objTemp._progressMessage);
      if (result != 0) {
        return result;
      }
      result = string.CompareOrdinal(@this._reference_apa, objTemp._reference_apa);
      if (result != 0) {
        return result;
      }
      result = string.CompareOrdinal(@this._reference_chicago, objTemp._reference_chicago);
      if (result != 0) {
        return result;
      }
      result = string.CompareOrdinal(@this._reference_mla, objTemp._reference_mla);
      if (result != 0) {
        return result;
      }
      return CompareOptionalPropertiesWith(comp, @this, objTemp, null);
    }

    /// <summary>
    /// Mirrors CompareNumericProperties, except that progress is compared with comp rather than the
    /// default generic comparer.
    /// </summary>
    internal static int CompareNumericPropertiesWith(IComparer comp, AlertExtraProperties @this, AlertExtraProperties objTemp, Unit unitVar) {
      int result = CompareBools(@this._did_you_mean, objTemp._did_you_mean);
      if (result != 0) {
        return result;
      }
      result = CompareBools(@this._free_premium, objTemp._free_premium);
      if (result != 0) {
        return result;
      }
      result = CompareInts(@this._percent, objTemp._percent);
      if (result != 0) {
        return result;
      }
      result = LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<FSharpOption<double>>(comp, @this._progress, objTemp._progress);
      if (result < 0) {
        return result;
      }
      return CompareStringPropertiesWith(comp, @this, objTemp, result, null);
    }

    /// <summary>
    /// Visits fields in exactly the order of CompareBaseProperties, so both orderings agree
    /// whenever comp orders options the way the generic comparer does.
    /// </summary>
    internal static int CompareBasePropertiesWith(IComparer comp, AlertExtraProperties @this, AlertExtraProperties objTemp, Unit unitVar) {
      int result = CompareInts(@this._priority, objTemp._priority);
      if (result != 0) {
        return result;
      }
      result = string.CompareOrdinal(@this._source_title, objTemp._source_title);
      if (result != 0) {
        return result;
      }
      result = string.CompareOrdinal(@this._source_url, objTemp._source_url);
      if (result != 0) {
        return result;
      }
      result = CompareBools(@this._show_title, objTemp._show_title);
      if (result != 0) {
        return result;
      }
      return CompareNumericPropertiesWith(comp, @this, objTemp, null);
    }

    /// <summary>
    /// Folds the eighteen fields that AreBasePropertiesEqual checks, from full_sentence_rewrite
    /// back to _url, so records equal under one comp get equal hashes under it. Options hash
    /// through comp, flags as 0 or 1, ints as themselves and strings through StringHash.
    /// </summary>
    internal static int GetExtraPropertiesHash(IEqualityComparer comp, AlertExtraProperties @this, Unit unitVar) {
      int hash = 0;
      hash = CombineHash(hash, LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<FSharpOption<bool>>(comp, @this._full_sentence_rewrite));
      hash = CombineHash(hash, @this._emogenie ? 1 : 0);
      hash = CombineHash(hash, LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<FSharpOption<string>>(comp, @this._voxLogoUrl));
      hash = CombineHash(hash, LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<FSharpOption<string>>(comp, @this._voxCompanyName));
      hash = CombineHash(hash, LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<FSharpOption<bool>>(comp, @this._add_to_dict));
      hash = CombineHash(hash, StringHash(@this._reference_mla));
      hash = CombineHash(hash, StringHash(@this._reference_chicago));
      hash = CombineHash(hash, StringHash(@this._reference_apa));
      hash = CombineHash(hash, StringHash(@this._progressMessage));
      hash = CombineHash(hash, LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<FSharpOption<double>>(comp, @this._progress));
      hash = CombineHash(hash, @this._percent);
      hash = CombineHash(hash, @this._free_premium ? 1 : 0);
      hash = CombineHash(hash, @this._did_you_mean ? 1 : 0);
      hash = CombineHash(hash, @this._show_title ? 1 : 0);
      hash = CombineHash(hash, StringHash(@this._source_url));
      hash = CombineHash(hash, StringHash(@this._source_title));
      hash = CombineHash(hash, @this._priority);
      hash = CombineHash(hash, StringHash(@this._url));
      return hash;
    }

    /// <summary>
    /// The &amp;&amp; chain stops at the first mismatch. Static string.Equals treats two nulls as
    /// equal and null versus text as different.
    /// </summary>
    internal static bool AreOptionalPropertiesEqual(AlertExtraProperties @this, AlertExtraProperties that, IEqualityComparer comp, Unit unitVar) {
      return string.Equals(@this._progressMessage, that._progressMessage)
        && string.Equals(@this._reference_apa, that._reference_apa)
        && string.Equals(@this._reference_chicago, that._reference_chicago)
        && string.Equals(@this._reference_mla, that._reference_mla)
        && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic<FSharpOption<bool>>(comp, @this._add_to_dict, that._add_to_dict)
        && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic<FSharpOption<string>>(comp, @this._voxCompanyName, that._voxCompanyName)
        && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic<FSharpOption<string>>(comp, @this._voxLogoUrl, that._voxLogoUrl)
        && @this._emogenie == that._emogenie
        && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic<FSharpOption<bool>>(comp, @this._full_sentence_rewrite, that._full_sentence_rewrite);
    }

    /// <summary>
    /// Checks the URL and the scalar fields first, then progress through comp, and only then the
    /// remaining strings and options through AreOptionalPropertiesEqual.
    /// </summary>
    internal static bool AreBasePropertiesEqual(AlertExtraProperties @this, AlertExtraProperties that, IEqualityComparer comp, Unit unitVar) {
      return string.Equals(@this._url, that._url)
        && @this._priority == that._priority
        && string.Equals(@this._source_title, that._source_title)
        && string.Equals(@this._source_url, that._source_url)
        && @this._show_title == that._show_title
        && @this._did_you_mean == that._did_you_mean
        && @this._free_premium == that._free_premium
        && @this._percent == that._percent
        && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic<FSharpOption<double>>(comp, @this._progress, that._progress)
        && AreOptionalPropertiesEqual(@this, that, comp, null);
    }

    /// <summary>
    /// Reads progress and the fields AreOptionalPropertiesEqual covers, using F#'s intrinsic
    /// generic equality without a caller-supplied comparer.
    /// </summary>
    internal static bool ArePropertiesEqual(AlertExtraProperties @this, AlertExtraProperties obj, Unit unitVar) {
      return LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic<FSharpOption<double>>(@this._progress, obj._progress)
        && string.Equals(@this._progressMessage, obj._progressMessage)
        && string.Equals(@this._reference_apa, obj._reference_apa)
        && string.Equals(@this._reference_chicago, obj._reference_chicago)
        && string.Equals(@this._reference_mla, obj._reference_mla)
        && LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic<FSharpOption<bool>>(@this._add_to_dict, obj._add_to_dict)
        && LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic<FSharpOption<string>>(@this._voxCompanyName, obj._voxCompanyName)
        && LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic<FSharpOption<string>>(@this._voxLogoUrl, obj._voxLogoUrl)
        && @this._emogenie == obj._emogenie
        && LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic<FSharpOption<bool>>(@this._full_sentence_rewrite, obj._full_sentence_rewrite);
    }

    /// <summary>
    /// Tail of the score ordering: engagement, then tone, then the optional styleGuide through the
    /// generic comparer, where an absent score orders before a present one.
    /// </summary>
    internal static int ComparePrimaryScores(OutcomeScores @this, OutcomeScores obj, Unit unitVar) {
      int result = CompareDoubles(@this._engagement, obj._engagement);
      if (result != 0) {
        return result;
      }
      result = CompareDoubles(@this._tone, obj._tone);
      if (result != 0) {
        return result;
      }
      return LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<FSharpOption<double>>(LanguagePrimitives.GenericComparer, @this._styleGuide, obj._styleGuide);
    }

    /// <summary>
    /// A null obj makes this instance sort after it. Otherwise clarity, correctness and then
    /// ComparePrimaryScores decide; for example, clarity 0.8 against 0.6 returns 1 at once.
    /// </summary>
    internal static int CompareOutcomeScores(OutcomeScores @this, OutcomeScores obj, Unit unitVar) {
      if (obj == null) {
        return 1;
      }
      int result = CompareDoubles(@this._clarity, obj._clarity);
      if (result != 0) {
        return result;
      }
      result = CompareDoubles(@this._correctness, obj._correctness);
      if (result != 0) {
        return result;
      }
      return ComparePrimaryScores(@this, obj, null);
    }
  }
}
