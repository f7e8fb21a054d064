/*
 * Provides ordering, equality and hashing for record and union types from Elvera.Api.Interfaces,
 * plus a small helper that joins the keys of JSON name/value pairs. Each Compare method walks its
 * fields in a fixed order and returns the first nonzero result, so earlier fields outrank later
 * ones. In every such walk false sorts before true and strings compare ordinally. Larger records
 * are split into chained helpers: some take an earlier result n and return it when positive, and
 * callers pass on the last field's result, so the chain acts as one comparison across all fields.
 * Methods ending in With use a caller-supplied IComparer or IEqualityComparer for nested values,
 * and the internal calls pass null for the trailing F# unit argument.
 */
using System;
using System.Collections;
using System.Diagnostics;
using Elvera.Api.Data;
using Elvera.Api.Interfaces;
using Elvera.Auth.Data;
using Elvera.Auth.Interfaces;
using Elvera.Json;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;

namespace AlertJson {
  /// <summary>
  /// The class has no fields, so each method's result comes only from the arguments it is given.
  /// </summary>
  internal static class ComparisonHelpers {
    /// <summary>
    /// F# function object that maps a (key, value) pair to its key, so it can be passed to
    /// SeqModule.Map as the projection.
    /// </summary>
    [Serializable]
    internal sealed class PairKeySelector : FSharpFunc<Tuple<string, JsonValue>, string> {
      [DebuggerNonUserCode]
      internal PairKeySelector() {
      }
      public override string Invoke(Tuple<string,JsonValue> tupledArg) {
        string text = tupledArg.Item1;
        JsonValue value = tupledArg.Item2;
        return text;
      }
    }
    /// <summary>
    /// Joins the keys of pairs in array order, separated by a comma and a space; for pairs keyed
    /// "a" and "b" the result is "a, b". A key that occurs twice appears twice.
    /// </summary>
    internal static string JoinPairKeys(Tuple<string, JsonValue>[] pairs, JsonValue json) {
      return string.Join(", ", SeqModule.Map<Tuple<string, JsonValue>, string>(new ComparisonHelpers.PairKeySelector(), pairs));
    }
    /// <summary>
    /// Second half of the CheckingToggles ordering: compares _politenessChecks, _requesting,
    /// _autoOpen and _clarityAI in that order and returns at the first field that differs. Each
    /// flag is treated as 0 or 1, so every result is -1, 0 or 1.
    /// </summary>
    internal static int CompareTogglesFlagsB(Elvera.Api.Interfaces.CheckingToggles @this, Elvera.Api.Interfaces.CheckingToggles obj, Unit unitVar) {
      int num2;
      bool flag = @this._politenessChecks;
      bool flag2 = obj._politenessChecks;
      // Three-way compare of two bools as integers: this true and obj false gives 1 > 0, so num is
      // 1; two equal flags give 0.
      int num = ((flag ? 1 : 0) < (flag2 ? 1 : 0)) ? -1 : (((flag ? 1 : 0) > (flag2 ? 1 : 0)) ? 1 : 0);
      num2 = num;
      // A nonzero result at an earlier field decides the order, and later fields are only read on
      // a tie.
      if (num2 < 0) {
        return num2;
      }
      if (num2 > 0) {
        return num2;
      }
      flag = @this._requesting;
      flag2 = obj._requesting;
      int num3;
      if ((flag ? 1 : 0) < (flag2 ? 1 : 0)) {
        num3 = -1;
      } else {
        // The inner test already yields 1 or 0, and the outer "> 0 ? 1 : 0" keeps that value, so
        // this branch gives 1 when this is true and obj is false, and 0 otherwise.
        num3 = (((flag ? 1 : 0) > (flag2 ? 1 : 0)) ? 1 : 0) > 0 ? 1 : 0;
      }
      int num4 = num3;
      if (num4 < 0) {
        return num4;
      }
      if (num4 > 0) {
        return num4;
      }
      flag = @this._autoOpen;
      flag2 = obj._autoOpen;
      int num5;
      if ((flag ? 1 : 0) < (flag2 ? 1 : 0)) {
        num5 = -1;
      } else {
        num5 = (((flag ? 1 : 0) > (flag2 ? 1 : 0)) ? 1 : 0) > 0 ? 1 : 0;
      }
      int num6 = num5;
      if (num6 < 0) {
        return num6;
      }
      if (num6 > 0) {
        return num6;
      }
      flag = @this._clarityAI;
      flag2 = obj._clarityAI;
      if ((flag ? 1 : 0) < (flag2 ? 1 : 0)) {
        return -1;
      }
      // Last field: its three-way result is returned directly, so 0 here means all four flags
      // match.
      return (((flag ? 1 : 0) > (flag2 ? 1 : 0)) ? 1 : 0) > 0 ? 1 : 0;
    }
    /// <summary>
    /// Entry point of the CheckingToggles ordering: compares _toneDetector, then _clarityChecks,
    /// then _capiLatencyMeasurements, and on a full tie hands over to CompareTogglesFlagsB. Toggles
    /// that differ in _toneDetector (true against false) are ordered by that field alone, whatever
    /// the later flags hold.
    /// </summary>
    internal static int CompareTogglesFlagsA(Elvera.Api.Interfaces.CheckingToggles @this, Elvera.Api.Interfaces.CheckingToggles obj, Unit unitVar) {
      int num2;
      bool flag = @this._toneDetector;
      bool flag2 = obj._toneDetector;
      int num = ((flag ? 1 : 0) < (flag2 ? 1 : 0)) ? -1 : (((flag ? 1 : 0) > (flag2 ? 1 : 0)) ? 1 : 0);
      num2 = num;
      if (num2 < 0) {
        return num2;
      }
      if (num2 > 0) {
        return num2;
      }
      flag = @this._clarityChecks;
      flag2 = obj._clarityChecks;
      int num3;
      if ((flag ? 1 : 0) < (flag2 ? 1 : 0)) {
        num3 = -1;
      } else {
        num3 = (((flag ? 1 : 0) > (flag2 ? 1 : 0)) ? 1 : 0) > 0 ? 1 : 0;
      }
      int num4 = num3;
      if (num4 < 0) {
        return num4;
      }
      if (num4 > 0) {
        return num4;
      }
      flag = @this._capiLatencyMeasurements;
      flag2 = obj._capiLatencyMeasurements;
      int num5;
      if ((flag ? 1 : 0) < (flag2 ? 1 : 0)) {
        num5 = -1;
      } else {
        num5 = (((flag ? 1 : 0) > (flag2 ? 1 : 0)) ? 1 : 0) > 0 ? 1 : 0;
      }
      int num6 = num5;
      if (num6 < 0) {
        return num6;
      }
      if (num6 > 0) {
        return num6;
      }
      // On a tie in all three flags, the remaining four decide the result, so seven flags are
      // compared in all; null is the unit argument.
      return CompareTogglesFlagsB(@this, obj, null);
    }
    /// <summary>
    /// Reads the same four flags in the same order as CompareTogglesFlagsB and is used as the tail
    /// of CompareTogglesFlagsATemp. A change to one of these orderings needs the same change in the
    /// other to keep them in step.
    /// </summary>
    internal static int CompareTogglesFlagsBTemp(Elvera.Api.Interfaces.CheckingToggles @this, Elvera.Api.Interfaces.CheckingToggles objTemp, Unit unitVar) {
      int num2;
      bool flag = @this._politenessChecks;
      bool flag2 = objTemp._politenessChecks;
      int num = ((flag ? 1 : 0) < (flag2 ? 1 : 0)) ? -1 : (((flag ? 1 : 0) > (flag2 ? 1 : 0)) ? 1 : 0);
      num2 = num;
      if (num2 < 0) {
        return num2;
      }
      if (num2 > 0) {
        return num2;
      }
      flag = @this._requesting;
      flag2 = objTemp._requesting;
      int num3;
      if ((flag ? 1 : 0) < (flag2 ? 1 : 0)) {
        num3 = -1;
      } else {
        num3 = (((flag ? 1 : 0) > (flag2 ? 1 : 0)) ? 1 : 0) > 0 ? 1 : 0;
      }
      int num4 = num3;
      if (num4 < 0) {
        return num4;
      }
      if (num4 > 0) {
        return num4;
      }
      flag = @this._autoOpen;
      flag2 = objTemp._autoOpen;
      int num5;
      if ((flag ? 1 : 0) < (flag2 ? 1 : 0)) {
        num5 = -1;
      } else {
        num5 = (((flag ? 1 : 0) > (flag2 ? 1 : 0)) ? 1 : 0) > 0 ? 1 : 0;
      }
      int num6 = num5;
      if (num6 < 0) {
        return num6;
      }
      if (num6 > 0) {
        return num6;
      }
      flag = @this._clarityAI;
      flag2 = objTemp._clarityAI;
      if ((flag ? 1 : 0) < (flag2 ? 1 : 0)) {
        return -1;
      }
      return (((flag ? 1 : 0) > (flag2 ? 1 : 0)) ? 1 : 0) > 0 ? 1 : 0;
    }
    /// <summary>
    /// Chained form of CompareTogglesFlagsA that takes an earlier result n. A positive n is
    /// returned unchanged. A zero or negative n lets the comparison go on through _toneDetector,
    /// _clarityChecks and _capiLatencyMeasurements, then CompareTogglesFlagsBTemp. With n = 1 no
    /// flag is read; with n = 0 the result depends only on the flags.
    /// </summary>
    internal static int CompareTogglesFlagsATemp(Elvera.Api.Interfaces.CheckingToggles @this, Elvera.Api.Interfaces.CheckingToggles objTemp, int n, Unit unitVar) {
      if (n > 0) {
        return n;
      }
      int num2;
      bool flag = @this._toneDetector;
      bool flag2 = objTemp._toneDetector;
      int num = ((flag ? 1 : 0) < (flag2 ? 1 : 0)) ? -1 : (((flag ? 1 : 0) > (flag2 ? 1 : 0)) ? 1 : 0);
      num2 = num;
      if (num2 < 0) {
        return num2;
      }
      if (num2 > 0) {
        return num2;
      }
      flag = @this._clarityChecks;
      flag2 = objTemp._clarityChecks;
      int num3;
      if ((flag ? 1 : 0) < (flag2 ? 1 : 0)) {
        num3 = -1;
      } else {
        num3 = (((flag ? 1 : 0) > (flag2 ? 1 : 0)) ? 1 : 0) > 0 ? 1 : 0;
      }
      int num4 = num3;
      if (num4 < 0) {
        return num4;
      }
      if (num4 > 0) {
        return num4;
      }
      flag = @this._capiLatencyMeasurements;
      flag2 = objTemp._capiLatencyMeasurements;
      int num5;
      if ((flag ? 1 : 0) < (flag2 ? 1 : 0)) {
        num5 = -1;
      } else {
        num5 = (((flag ? 1 : 0) > (flag2 ? 1 : 0)) ? 1 : 0) > 0 ? 1 : 0;
      }
      int num6 = num5;
      if (num6 < 0) {
        return num6;
      }
      if (num6 > 0) {
        return num6;
      }
      return CompareTogglesFlagsBTemp(@this, objTemp, null);
    }
    /// <summary>
    /// Equality over the eight flags in the condition, evaluated left to right with &amp;&amp; so
    /// it stops at the first mismatch. obj is cast with "as", so null or an object of another type
    /// yields false instead of throwing.
    /// </summary>
    internal static bool TogglesEquals(Elvera.Api.Interfaces.CheckingToggles @this, object obj, Unit unitVar) {
      Elvera.Api.Interfaces.CheckingToggles checkingToggles = obj as Elvera.Api.Interfaces.CheckingToggles;
      if (checkingToggles != null && @this._contextualSpeller == checkingToggles._contextualSpeller && @this._toneDetector == checkingToggles._toneDetector && @this._clarityChecks == checkingToggles._clarityChecks && @this._capiLatencyMeasurements == checkingToggles._capiLatencyMeasurements && @this._politenessChecks == checkingToggles._politenessChecks && @this._requesting == checkingToggles._requesting && @this._autoOpen == checkingToggles._autoOpen) {
        // Reached only when the other seven flags match, so this last flag decides the result.
        return @this._clarityAI == checkingToggles._clarityAI;
      }
      return false;
    }
    /// <summary>
    /// Orders UpdateApiItem by _installerUrl, _sha1, _releaseDate, _constraints and _delayDays. The
    /// two strings compare ordinally, and a null string sorts before any non-null one. The three
    /// option fields go through the F# generic comparer, under which None sorts before Some.
    /// </summary>
    internal static int CompareUpdateApiItem(Elvera.Api.Interfaces.UpdateApiItem @this, Elvera.Api.Interfaces.UpdateApiItem obj, Unit unitVar) {
      int num2;
      // CompareOrdinal can return values other than -1 and 1; for example, "a" against "c" is
      // negative by more than one. Callers should test only the sign.
      num2 = string.CompareOrdinal(@this._installerUrl, obj._installerUrl);
      if (num2 < 0) {
        return num2;
      }
      if (num2 > 0) {
        return num2;
      }
      int num = string.CompareOrdinal(@this._sha1, obj._sha1);
      if (num < 0) {
        return num;
      }
      if (num > 0) {
        return num;
      }
      // A missing release date orders before any present one, and two present dates compare in
      // DateTime order.
      int num3 = LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<FSharpOption<DateTime>>(LanguagePrimitives.GenericComparer, @this._releaseDate, obj._releaseDate);
      if (num3 < 0) {
        return num3;
      }
      if (num3 > 0) {
        return num3;
      }
      int num4 = LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<FSharpOption<Elvera.Api.Interfaces.UpdateApiItemConstraints>>(LanguagePrimitives.GenericComparer, @this._constraints, obj._constraints);
      if (num4 < 0) {
        return num4;
      }
      if (num4 > 0) {
        return num4;
      }
      // Last key; its result is returned as is, so 0 means all five fields tie.
      return LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<FSharpOption<Elvera.Api.Interfaces.UpdateApiDelayDays>>(LanguagePrimitives.GenericComparer, @this._delayDays, obj._delayDays);
    }
    /// <summary>
    /// Same field order as CompareUpdateApiItem, but the caller's comp is used for the three option
    /// fields. The two strings still use CompareOrdinal whatever comp does.
    /// </summary>
    internal static int CompareUpdateApiItemWith(IComparer comp, Elvera.Api.Interfaces.UpdateApiItem @this, Elvera.Api.Interfaces.UpdateApiItem objTemp, Unit unitVar) {
      int num = string.CompareOrdinal(@this._installerUrl, objTemp._installerUrl);
      if (num < 0) {
        return num;
      }
      if (num > 0) {
        return num;
      }
      int num2 = string.CompareOrdinal(@this._sha1, objTemp._sha1);
      if (num2 < 0) {
        return num2;
      }
      if (num2 > 0) {
        return num2;
      }
      int num3 = LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<FSharpOption<DateTime>>(comp, @this._releaseDate, objTemp._releaseDate);
      if (num3 < 0) {
        return num3;
      }
      if (num3 > 0) {
        return num3;
      }
      int num4 = LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<FSharpOption<Elvera.Api.Interfaces.UpdateApiItemConstraints>>(comp, @this._constraints, objTemp._constraints);
      if (num4 < 0) {
        return num4;
      }
      if (num4 > 0) {
        return num4;
      }
      return LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<FSharpOption<Elvera.Api.Interfaces.UpdateApiDelayDays>>(comp, @this._delayDays, objTemp._delayDays);
    }
    /// <summary>
    /// Orders UpdateConfig by _baseInstallerUrl (ordinal), then by _hasDotNet45 and
    /// _isWindows7OrLater with false first, then by _hardwareId as an unsigned number.
    /// </summary>
    internal static int CompareUpdateConfig(Elvera.Api.Interfaces.UpdateConfig @this, Elvera.Api.Interfaces.UpdateConfig obj, Unit unitVar) {
      int num2;
      num2 = string.CompareOrdinal(@this._baseInstallerUrl, obj._baseInstallerUrl);
      if (num2 < 0) {
        return num2;
      }
      if (num2 > 0) {
        return num2;
      }
      bool flag = @this._hasDotNet45;
      bool flag2 = obj._hasDotNet45;
      int num = ((flag ? 1 : 0) < (flag2 ? 1 : 0)) ? -1 : (((flag ? 1 : 0) > (flag2 ? 1 : 0)) ? 1 : 0);
      num2 = num;
      if (num2 < 0) {
        return num2;
      }
      if (num2 > 0) {
        return num2;
      }
      flag = @this._isWindows7OrLater;
      flag2 = obj._isWindows7OrLater;
      int num3;
      if ((flag ? 1 : 0) < (flag2 ? 1 : 0)) {
        num3 = -1;
      } else {
        num3 = (((flag ? 1 : 0) > (flag2 ? 1 : 0)) ? 1 : 0) > 0 ? 1 : 0;
      }
      int num4 = num3;
      if (num4 < 0) {
        return num4;
      }
      if (num4 > 0) {
        return num4;
      }
      // The ulong ids are compared with < and > rather than subtracted, because their difference
      // can exceed the int range; for example, 5 against ulong.MaxValue gives -1.
      ulong num5 = @this._hardwareId;
      ulong num6 = obj._hardwareId;
      if (num5 < num6) {
        return -1;
      }
      if (num5 > num6) {
        return 1;
      }
      return 0;
    }
    /// <summary>
    /// Same order and rules as CompareUpdateConfig. No comparer is taken because every field is a
    /// string, a bool or a ulong.
    /// </summary>
    internal static int CompareUpdateConfigWith(Elvera.Api.Interfaces.UpdateConfig @this, Elvera.Api.Interfaces.UpdateConfig objTemp, Unit unitVar) {
      int num = string.CompareOrdinal(@this._baseInstallerUrl, objTemp._baseInstallerUrl);
      if (num < 0) {
        return num;
      }
      if (num > 0) {
        return num;
      }
      bool flag = @this._hasDotNet45;
      bool flag2 = objTemp._hasDotNet45;
      int num2;
      if ((flag ? 1 : 0) < (flag2 ? 1 : 0)) {
        num2 = -1;
      } else {
        num2 = (((flag ? 1 : 0) > (flag2 ? 1 : 0)) ? 1 : 0) > 0 ? 1 : 0;
      }
      int num3 = num2;
      if (num3 < 0) {
        return num3;
      }
      if (num3 > 0) {
        return num3;
      }
      flag = @this._isWindows7OrLater;
      flag2 = objTemp._isWindows7OrLater;
      int num4;
      if ((flag ? 1 : 0) < (flag2 ? 1 : 0)) {
        num4 = -1;
      } else {
        num4 = (((flag ? 1 : 0) > (flag2 ? 1 : 0)) ? 1 : 0) > 0 ? 1 : 0;
      }
      int num5 = num4;
      if (num5 < 0) {
        return num5;
      }
      if (num5 > 0) {
        return num5;
      }
      ulong num6 = @this._hardwareId;
      ulong num7 = objTemp._hardwareId;
      if (num6 < num7) {
        return -1;
      }
      if (num6 > num7) {
        return 1;
      }
      return 0;
    }
    /// <summary>
    /// Chained UserInfo comparison that starts from an earlier result n, returned when positive.
    /// Otherwise it continues through _activeSubscription, _institution (an optional long, None
    /// first), _currentVersion (ordinal) and finally _experiments, which uses its own CompareTo
    /// with the F# generic comparer.
    /// </summary>
    internal static int CompareUserInfo(Elvera.Api.Interfaces.UserInfo @this, Elvera.Api.Interfaces.UserInfo obj, int n, Unit unitVar) {
      if (n > 0) {
        return n;
      }
      int num2;
      bool flag = @this._activeSubscription;
      bool flag2 = obj._activeSubscription;
      int num = ((flag ? 1 : 0) < (flag2 ? 1 : 0)) ? -1 : (((flag ? 1 : 0) > (flag2 ? 1 : 0)) ? 1 : 0);
      num2 = num;
      if (num2 < 0) {
        return num2;
      }
      if (num2 > 0) {
        return num2;
      }
      int num3 = LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<FSharpOption<long>>(LanguagePrimitives.GenericComparer, @this._institution, obj._institution);
      if (num3 < 0) {
        return num3;
      }
      if (num3 > 0) {
        return num3;
      }
      // Versions compare by character code, not numerically: "10.0" sorts before "9.0" because '1'
      // comes before '9'.
      int num4 = string.CompareOrdinal(@this._currentVersion, obj._currentVersion);
      if (num4 < 0) {
        return num4;
      }
      if (num4 > 0) {
        return num4;
      }
      IComparer genericComparer = LanguagePrimitives.GenericComparer;
      // Final key; 0 here means every field compared in this method ties.
      return @this._experiments.CompareTo(obj._experiments, genericComparer);
    }
    /// <summary>
    /// Full UserInfo ordering with a caller-supplied comparer: _isPremium first, then the same four
    /// fields as CompareUserInfo. comp is used for _institution and _experiments, while the
    /// booleans and _currentVersion ignore it.
    /// </summary>
    internal static int CompareUserInfoWith(IComparer comp, Elvera.Api.Interfaces.UserInfo @this, Elvera.Api.Interfaces.UserInfo objTemp, Unit unitVar) {
      int num2;
      bool flag = @this._isPremium;
      bool flag2 = objTemp._isPremium;
      int num = ((flag ? 1 : 0) < (flag2 ? 1 : 0)) ? -1 : (((flag ? 1 : 0) > (flag2 ? 1 : 0)) ? 1 : 0);
      num2 = num;
      if (num2 < 0) {
        return num2;
      }
      if (num2 > 0) {
        return num2;
      }
      flag = @this._activeSubscription;
      flag2 = objTemp._activeSubscription;
      int num3;
      if ((flag ? 1 : 0) < (flag2 ? 1 : 0)) {
        num3 = -1;
      } else {
        num3 = (((flag ? 1 : 0) > (flag2 ? 1 : 0)) ? 1 : 0) > 0 ? 1 : 0;
      }
      int num4 = num3;
      if (num4 < 0) {
        return num4;
      }
      if (num4 > 0) {
        return num4;
      }
      int num5 = LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<FSharpOption<long>>(comp, @this._institution, objTemp._institution);
      if (num5 < 0) {
        return num5;
      }
      if (num5 > 0) {
        return num5;
      }
      int num6 = string.CompareOrdinal(@this._currentVersion, objTemp._currentVersion);
      if (num6 < 0) {
        return num6;
      }
      if (num6 > 0) {
        return num6;
      }
      return @this._experiments.CompareTo(objTemp._experiments, comp);
    }
    /// <summary>
    /// Last segment of the EnvironmentInfo ordering. A positive n from the previous segment is
    /// returned as is. Otherwise it compares _officeFileVersion, _dotNetVersion and
    /// _dotNetReleaseNumber, and finally _addins through its CompareTo with the generic comparer.
    /// </summary>
    internal static int CompareEnvironmentInfoTail(Elvera.Api.Interfaces.EnvironmentInfo @this, Elvera.Api.Interfaces.EnvironmentInfo obj, int n, Unit unitVar) {
      if (n > 0) {
        return n;
      }
      int num2;
      num2 = string.CompareOrdinal(@this._officeFileVersion, obj._officeFileVersion);
      if (num2 < 0) {
        return num2;
      }
      if (num2 > 0) {
        return num2;
      }
      int num = string.CompareOrdinal(@this._dotNetVersion, obj._dotNetVersion);
      if (num < 0) {
        return num;
      }
      if (num > 0) {
        return num;
      }
      // The int release numbers are compared with < and > instead of subtraction, which could
      // wrap: int.MinValue minus 1 becomes a large positive value and would reverse the order.
      int dotNetReleaseNumber = @this._dotNetReleaseNumber;
      int dotNetReleaseNumber2 = obj._dotNetReleaseNumber;
      int num3;
      if (dotNetReleaseNumber < dotNetReleaseNumber2) {
        num3 = -1;
      } else {
        num3 = dotNetReleaseNumber > dotNetReleaseNumber2 ? 1 : 0;
      }
      int num4 = num3;
      if (num4 < 0) {
        return num4;
      }
      if (num4 > 0) {
        return num4;
      }
      IComparer genericComparer = LanguagePrimitives.GenericComparer;
      return @this._addins.CompareTo(obj._addins, genericComparer);
    }
    /// <summary>
    /// Middle segment: compares _ieEmulationHKLM, _officeApplicationName, _officeProductName,
    /// _officeBitCapacity, then _officeGuid. A negative _officeGuid result returns here. A zero or
    /// positive result goes to CompareEnvironmentInfoTail, which returns a positive value unchanged
    /// and, on zero, compares the remaining fields.
    /// </summary>
    internal static int CompareEnvironmentInfoA(Elvera.Api.Interfaces.EnvironmentInfo @this, Elvera.Api.Interfaces.EnvironmentInfo obj, Unit unitVar) {
      int num2;
      num2 = string.CompareOrdinal(@this._ieEmulationHKLM, obj._ieEmulationHKLM);
      if (num2 < 0) {
        return num2;
      }
      if (num2 > 0) {
        return num2;
      }
      int num = string.CompareOrdinal(@this._officeApplicationName, obj._officeApplicationName);
      if (num < 0) {
        return num;
      }
      if (num > 0) {
        return num;
      }
      int num3 = string.CompareOrdinal(@this._officeProductName, obj._officeProductName);
      if (num3 < 0) {
        return num3;
      }
      if (num3 > 0) {
        return num3;
      }
      int num4 = string.CompareOrdinal(@this._officeBitCapacity, obj._officeBitCapacity);
      if (num4 < 0) {
        return num4;
      }
      if (num4 > 0) {
        return num4;
      }
      int num5 = string.CompareOrdinal(@this._officeGuid, obj._officeGuid);
      if (num5 < 0) {
        return num5;
      }
      // Passing num5 on lets the tail handle the positive case: with _officeGuid "b" against "a",
      // the tail returns that positive value before reading anything else.
      return CompareEnvironmentInfoTail(@this, obj, num5, null);
    }
    /// <summary>
    /// First segment and entry point of the EnvironmentInfo ordering for a chain that carries an
    /// earlier result n. A positive n wins; otherwise _osVersion, _ieVersion, _ieFullVersion and
    /// _ieEmulationHKCU are compared before CompareEnvironmentInfoA. Taken together, the three
    /// segments compare thirteen fields in a fixed order.
    /// </summary>
    internal static int CompareEnvironmentInfoB(Elvera.Api.Interfaces.EnvironmentInfo @this, Elvera.Api.Interfaces.EnvironmentInfo obj, int n, Unit unitVar) {
      if (n > 0) {
        return n;
      }
      int num2;
      num2 = string.CompareOrdinal(@this._osVersion, obj._osVersion);
      if (num2 < 0) {
        return num2;
      }
      if (num2 > 0) {
        return num2;
      }
      int num = string.CompareOrdinal(@this._ieVersion, obj._ieVersion);
      if (num < 0) {
        return num;
      }
      if (num > 0) {
        return num;
      }
      int num3 = string.CompareOrdinal(@this._ieFullVersion, obj._ieFullVersion);
      if (num3 < 0) {
        return num3;
      }
      if (num3 > 0) {
        return num3;
      }
      int num4 = string.CompareOrdinal(@this._ieEmulationHKCU, obj._ieEmulationHKCU);
      if (num4 < 0) {
        return num4;
      }
      if (num4 > 0) {
        return num4;
      }
      return CompareEnvironmentInfoA(@this, obj, null);
    }
    /// <summary>
    /// Comparer-aware tail: compares _officeGuid, _officeFileVersion, _dotNetVersion and
    /// _dotNetReleaseNumber, then _addins with the caller's comp. Unlike
    /// CompareEnvironmentInfoTail, it takes no earlier result and reads _officeGuid itself.
    /// </summary>
    internal static int CompareEnvironmentInfoTailWith(IComparer comp, Elvera.Api.Interfaces.EnvironmentInfo @this, Elvera.Api.Interfaces.EnvironmentInfo objTemp, Unit unitVar) {
      int num = string.CompareOrdinal(@this._officeGuid, objTemp._officeGuid);
      if (num < 0) {
        return num;
      }
      if (num > 0) {
        return num;
      }
      int num2 = string.CompareOrdinal(@this._officeFileVersion, objTemp._officeFileVersion);
      if (num2 < 0) {
        return num2;
      }
      if (num2 > 0) {
        return num2;
      }
      int num3 = string.CompareOrdinal(@this._dotNetVersion, objTemp._dotNetVersion);
      if (num3 < 0) {
        return num3;
      }
      if (num3 > 0) {
        return num3;
      }
      int dotNetReleaseNumber = @this._dotNetReleaseNumber;
      int dotNetReleaseNumber2 = objTemp._dotNetReleaseNumber;
      int num4;
      if (dotNetReleaseNumber < dotNetReleaseNumber2) {
        num4 = -1;
      } else {
        num4 = dotNetReleaseNumber > dotNetReleaseNumber2 ? 1 : 0;
      }
      int num5 = num4;
      if (num5 < 0) {
        return num5;
      }
      if (num5 > 0) {
        return num5;
      }
      return @this._addins.CompareTo(objTemp._addins, comp);
    }
    /// <summary>
    /// A positive n from CompareEnvironmentInfoBWith is returned at once. Otherwise
    /// _ieEmulationHKLM, _officeApplicationName, _officeProductName and _officeBitCapacity are
    /// compared before CompareEnvironmentInfoTailWith.
    /// </summary>
    internal static int CompareEnvironmentInfoAWith(IComparer comp, Elvera.Api.Interfaces.EnvironmentInfo @this, Elvera.Api.Interfaces.EnvironmentInfo objTemp, int n, Unit unitVar) {
      if (n > 0) {
        return n;
      }
      int num = string.CompareOrdinal(@this._ieEmulationHKLM, objTemp._ieEmulationHKLM);
      if (num < 0) {
        return num;
      }
      if (num > 0) {
        return num;
      }
      int num2 = string.CompareOrdinal(@this._officeApplicationName, objTemp._officeApplicationName);
      if (num2 < 0) {
        return num2;
      }
      if (num2 > 0) {
        return num2;
      }
      int num3 = string.CompareOrdinal(@this._officeProductName, objTemp._officeProductName);
      if (num3 < 0) {
        return num3;
      }
      if (num3 > 0) {
        return num3;
      }
      int num4 = string.CompareOrdinal(@this._officeBitCapacity, objTemp._officeBitCapacity);
      if (num4 < 0) {
        return num4;
      }
      if (num4 > 0) {
        return num4;
      }
      return CompareEnvironmentInfoTailWith(comp, @this, objTemp, null);
    }
    /// <summary>
    /// Entry point of the comparer-aware EnvironmentInfo ordering. It starts with _osVersionBuild
    /// and then follows the field order of the plain chain. Only _addins, at the very end, uses
    /// comp; every other field is a string or an int compared directly.
    /// </summary>
    internal static int CompareEnvironmentInfoBWith(IComparer comp, Elvera.Api.Interfaces.EnvironmentInfo @this, Elvera.Api.Interfaces.EnvironmentInfo objTemp, Unit unitVar) {
      int num = string.CompareOrdinal(@this._osVersionBuild, objTemp._osVersionBuild);
      if (num < 0) {
        return num;
      }
      if (num > 0) {
        return num;
      }
      int num2 = string.CompareOrdinal(@this._osVersion, objTemp._osVersion);
      if (num2 < 0) {
        return num2;
      }
      if (num2 > 0) {
        return num2;
      }
      int num3 = string.CompareOrdinal(@this._ieVersion, objTemp._ieVersion);
      if (num3 < 0) {
        return num3;
      }
      if (num3 > 0) {
        return num3;
      }
      int num4 = string.CompareOrdinal(@this._ieFullVersion, objTemp._ieFullVersion);
      if (num4 < 0) {
        return num4;
      }
      if (num4 > 0) {
        return num4;
      }
      int num5 = string.CompareOrdinal(@this._ieEmulationHKCU, objTemp._ieEmulationHKCU);
      if (num5 < 0) {
        return num5;
      }
      // A negative _ieEmulationHKCU result has already returned, so num5 here is zero or positive;
      // CompareEnvironmentInfoAWith returns it if positive and otherwise goes on.
      return CompareEnvironmentInfoAWith(comp, @this, objTemp, num5, null);
    }
    /// <summary>
    /// Folds fourteen fields into one int, from _addins (hashed through comp) to _osVersionBuild.
    /// Each step sets num = K + (h + ((num &lt;&lt; 6) + (num &gt;&gt; 2))), where K is the
    /// constant shown and h is the field's hash, so both the values and their order shape the
    /// result. Arithmetic wraps on overflow under C#'s default unchecked context.
    /// </summary>
    internal static int HashEnvironmentInfo(IEqualityComparer comp, Elvera.Api.Interfaces.EnvironmentInfo @this, Unit unitVar) {
      int num = 0;
      // First step: num is 0, so both shifts give 0 and num becomes K plus the _addins hash.
      num = -1640531527 + (@this._addins.GetHashCode(comp) + ((num << 6) + (num >> 2)));
      num = -1640531527 + (@this._dotNetReleaseNumber + ((num << 6) + (num >> 2)));
      int num2 = -1640531527;
      string text = @this._dotNetVersion;
      int num3;
      // A null string contributes 0 instead of calling GetHashCode, so null fields hash without
      // throwing. A null field and a string whose hash is 0 mix in the same way.
      if (text != null) {
        num3 = text.GetHashCode();
      } else {
        num3 = 0;
      }
      // num >> 2 is an arithmetic shift on a signed int, so a negative num keeps its sign, while
      // num << 6 drops the top six bits.
      num = num2 + (num3 + ((num << 6) + (num >> 2)));
      int num4 = -1640531527;
      text = @this._officeFileVersion;
      int num5;
      if (text != null) {
        num5 = text.GetHashCode();
      } else {
        num5 = 0;
      }
      num = num4 + (num5 + ((num << 6) + (num >> 2)));
      int num6 = -1640531527;
      text = @this._officeGuid;
      int num7;
      if (text != null) {
        num7 = text.GetHashCode();
      } else {
        num7 = 0;
      }
      num = num6 + (num7 + ((num << 6) + (num >> 2)));
      int num8 = -1640531527;
      text = @this._officeBitCapacity;
      int num9;
      if (text != null) {
        num9 = text.GetHashCode();
      } else {
        num9 = 0;
      }
      num = num8 + (num9 + ((num << 6) + (num >> 2)));
      int num10 = -1640531527;
      text = @this._officeProductName;
      int num11;
      if (text != null) {
        num11 = text.GetHashCode();
      } else {
        num11 = 0;
      }
      num = num10 + (num11 + ((num << 6) + (num >> 2)));
      int num12 = -1640531527;
      text = @this._officeApplicationName;
      int num13;
      if (text != null) {
        num13 = text.GetHashCode();
      } else {
        num13 = 0;
      }
      num = num12 + (num13 + ((num << 6) + (num >> 2)));
      int num14 = -1640531527;
      text = @this._ieEmulationHKLM;
      int num15;
      if (text != null) {
        num15 = text.GetHashCode();
      } else {
        num15 = 0;
      }
      num = num14 + (num15 + ((num << 6) + (num >> 2)));
      int num16 = -1640531527;
      text = @this._ieEmulationHKCU;
      int num17;
      if (text != null) {
        num17 = text.GetHashCode();
      } else {
        num17 = 0;
      }
      num = num16 + (num17 + ((num << 6) + (num >> 2)));
      int num18 = -1640531527;
      text = @this._ieFullVersion;
      int num19;
      if (text != null) {
        num19 = text.GetHashCode();
      } else {
        num19 = 0;
      }
      num = num18 + (num19 + ((num << 6) + (num >> 2)));
      int num20 = -1640531527;
      text = @this._ieVersion;
      int num21;
      if (text != null) {
        num21 = text.GetHashCode();
      } else {
        num21 = 0;
      }
      num = num20 + (num21 + ((num << 6) + (num >> 2)));
      int num22 = -1640531527;
      text = @this._osVersion;
      int num23;
      if (text != null) {
        num23 = text.GetHashCode();
      } else {
        num23 = 0;
      }
      num = num22 + (num23 + ((num << 6) + (num >> 2)));
      int num24 = -1640531527;
      text = @this._osVersionBuild;
      int num25;
      if (text != null) {
        num25 = text.GetHashCode();
      } else {
        num25 = 0;
      }
      // The last field is folded in and the sum is returned with no final mixing step.
      return num24 + (num25 + ((num << 6) + (num >> 2)));
    }
    /// <summary>
    /// Equality over nine fields, with &amp;&amp; stopping at the first mismatch. Strings use
    /// static string.Equals, so two nulls are equal and null against a value is not. comp is used
    /// only for _addins, the last check.
    /// </summary>
    internal static bool EnvironmentInfoEqualsWith(Elvera.Api.Interfaces.EnvironmentInfo @this, Elvera.Api.Interfaces.EnvironmentInfo that, IEqualityComparer comp, Unit unitVar) {
      if (string.Equals(@this._ieEmulationHKLM, that._ieEmulationHKLM) && string.Equals(@this._officeApplicationName, that._officeApplicationName) && string.Equals(@this._officeProductName, that._officeProductName) && string.Equals(@this._officeBitCapacity, that._officeBitCapacity) && string.Equals(@this._officeGuid, that._officeGuid) && string.Equals(@this._officeFileVersion, that._officeFileVersion) && string.Equals(@this._dotNetVersion, that._dotNetVersion) && @this._dotNetReleaseNumber == that._dotNetReleaseNumber) {
        return @this._addins.Equals(that._addins, comp);
      }
      return false;
    }
    /// <summary>
    /// Nested form of the same test that also checks _ieEmulationHKCU first, ten fields in all; any
    /// mismatch returns false at its own level.
    /// </summary>
    internal static bool EnvironmentInfoEquals(Elvera.Api.Interfaces.EnvironmentInfo @this, Elvera.Api.Interfaces.EnvironmentInfo obj, Unit unitVar) {
      if (string.Equals(@this._ieEmulationHKCU, obj._ieEmulationHKCU)) {
        if (string.Equals(@this._ieEmulationHKLM, obj._ieEmulationHKLM)) {
          if (string.Equals(@this._officeApplicationName, obj._officeApplicationName)) {
            if (string.Equals(@this._officeProductName, obj._officeProductName)) {
              if (string.Equals(@this._officeBitCapacity, obj._officeBitCapacity)) {
                if (string.Equals(@this._officeGuid, obj._officeGuid)) {
                  if (string.Equals(@this._officeFileVersion, obj._officeFileVersion)) {
                    if (string.Equals(@this._dotNetVersion, obj._dotNetVersion)) {
                      if (@this._dotNetReleaseNumber == obj._dotNetReleaseNumber) {
                        // The two F# string lists compare element by element, so lists that differ
                        // in length or order are unequal.
                        return LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic<FSharpList<string>>(@this._addins, obj._addins);
                      }
                      return false;
                    }
                    return false;
                  }
                  return false;
                }
                return false;
              }
              return false;
            }
            return false;
          }
          return false;
        }
        return false;
      }
      return false;
    }
    /// <summary>
    /// Orders two AuthSessionDetails that must both be the AuthSessionStatusEstablished case; the
    /// casts throw InvalidCastException for any other case. The four payload items (AuthDetails,
    /// AuthUserData, DapiUserData, SubscriptionUserData) are compared in that order through their
    /// own CompareTo with the generic comparer, and the first nonzero result wins.
    /// </summary>
    internal static int CompareAuthSessionDetails(Elvera.Api.Interfaces.AuthSessionDetails @this, Elvera.Api.Interfaces.AuthSessionDetails obj, Unit unitVar) {
      AuthSessionDetails.AuthSessionStatusEstablished authSessionStatusEstablished = (AuthSessionDetails.AuthSessionStatusEstablished) @this;
      AuthSessionDetails.AuthSessionStatusEstablished authSessionStatusEstablished2 = (AuthSessionDetails.AuthSessionStatusEstablished) obj;
      IComparer genericComparer = LanguagePrimitives.GenericComparer;
      AuthDetails item = authSessionStatusEstablished.item1;
      AuthDetails item2 = authSessionStatusEstablished2.item1;
      int num = item.CompareTo(item2, genericComparer);
      if (num < 0) {
        return num;
      }
      if (num > 0) {
        return num;
      }
      genericComparer = LanguagePrimitives.GenericComparer;
      AuthUserData item3 = authSessionStatusEstablished.item2;
      AuthUserData item4 = authSessionStatusEstablished2.item2;
      int num2 = item3.CompareTo(item4, genericComparer);
      if (num2 < 0) {
        return num2;
      }
      if (num2 > 0) {
        return num2;
      }
      genericComparer = LanguagePrimitives.GenericComparer;
      DapiUserData item5 = authSessionStatusEstablished.item3;
      DapiUserData item6 = authSessionStatusEstablished2.item3;
      int num3 = item5.CompareTo(item6, genericComparer);
      if (num3 < 0) {
        return num3;
      }
      if (num3 > 0) {
        return num3;
      }
      genericComparer = LanguagePrimitives.GenericComparer;
      SubscriptionUserData item7 = authSessionStatusEstablished.item4;
      SubscriptionUserData item8 = authSessionStatusEstablished2.item4;
      // SubscriptionUserData is the last key, and its result is returned unchanged.
      return item7.CompareTo(item8, genericComparer);
    }
    /// <summary>
    /// Same four-item order and the same requirement on the case as CompareAuthSessionDetails, but
    /// every item comparison uses the caller's comp.
    /// </summary>
    internal static int CompareAuthSessionDetailsWith(IComparer comp, Elvera.Api.Interfaces.AuthSessionDetails @this, Elvera.Api.Interfaces.AuthSessionDetails objTemp, Unit unitVar) {
      AuthSessionDetails.AuthSessionStatusEstablished authSessionStatusEstablished = (AuthSessionDetails.AuthSessionStatusEstablished) @this;
      AuthSessionDetails.AuthSessionStatusEstablished authSessionStatusEstablished2 = (AuthSessionDetails.AuthSessionStatusEstablished) objTemp;
      AuthDetails item = authSessionStatusEstablished.item1;
      AuthDetails item2 = authSessionStatusEstablished2.item1;
      int num = item.CompareTo(item2, comp);
      if (num < 0) {
        return num;
      }
      if (num > 0) {
        return num;
      }
      AuthUserData item3 = authSessionStatusEstablished.item2;
      AuthUserData item4 = authSessionStatusEstablished2.item2;
      int num2 = item3.CompareTo(item4, comp);
      if (num2 < 0) {
        return num2;
      }
      if (num2 > 0) {
        return num2;
      }
      DapiUserData item5 = authSessionStatusEstablished.item3;
      DapiUserData item6 = authSessionStatusEstablished2.item3;
      int num3 = item5.CompareTo(item6, comp);
      if (num3 < 0) {
        return num3;
      }
      if (num3 > 0) {
        return num3;
      }
      SubscriptionUserData item7 = authSessionStatusEstablished.item4;
      SubscriptionUserData item8 = authSessionStatusEstablished2.item4;
      return item7.CompareTo(item8, comp);
    }
    /// <summary>
    /// Union equality: each side gets a tag, 2 for _AuthSessionNetError, 1 for
    /// AuthSessionStatusError and 0 otherwise, and differing tags give false at once. With equal
    /// tags the payloads decide: all four items for the Established case, and the single
    /// AuthStatusError for the error case.
    /// </summary>
    internal static bool AuthSessionDetailsEquals(Elvera.Api.Interfaces.AuthSessionDetails @this, Elvera.Api.Interfaces.AuthSessionDetails that, IEqualityComparer comp, Unit unitVar) {
      int num;
      Elvera.Api.Interfaces.AuthSessionDetails authSessionDetails = @this;
      int num2;
      if (authSessionDetails is AuthSessionDetails._AuthSessionNetError) {
        num2 = 2;
      } else
      if (authSessionDetails is AuthSessionDetails.AuthSessionStatusError) {
        num2 = 1;
      } else {
        num2 = 0;
      }
      num = num2;
      int num3;
      Elvera.Api.Interfaces.AuthSessionDetails authSessionDetails2 = that;
      int num4;
      if (authSessionDetails2 is AuthSessionDetails._AuthSessionNetError) {
        num4 = 2;
      } else
      if (authSessionDetails2 is AuthSessionDetails.AuthSessionStatusError) {
        num4 = 1;
      } else {
        num4 = 0;
      }
      num3 = num4;
      if (num == num3) {
        Elvera.Api.Interfaces.AuthSessionDetails authSessionDetails3 = @this;
        if (authSessionDetails3 is AuthSessionDetails.AuthSessionStatusEstablished) {
          AuthSessionDetails.AuthSessionStatusEstablished authSessionStatusEstablished = (AuthSessionDetails.AuthSessionStatusEstablished)@this;
          AuthSessionDetails.AuthSessionStatusEstablished authSessionStatusEstablished2 = (AuthSessionDetails.AuthSessionStatusEstablished)that;
          AuthDetails item = authSessionStatusEstablished.item1;
          AuthDetails item2 = authSessionStatusEstablished2.item1;
          // Items are checked in order, and the first one that differs returns false.
          if (item.Equals(item2, comp)) {
            AuthUserData item3 = authSessionStatusEstablished.item2;
            AuthUserData item4 = authSessionStatusEstablished2.item2;
            if (item3.Equals(item4, comp)) {
              DapiUserData item5 = authSessionStatusEstablished.item3;
              DapiUserData item6 = authSessionStatusEstablished2.item3;
              if (item5.Equals(item6, comp)) {
                SubscriptionUserData item7 = authSessionStatusEstablished.item4;
                SubscriptionUserData item8 = authSessionStatusEstablished2.item4;
                return item7.Equals(item8, comp);
              }
              return false;
            }
            return false;
          }
          return false;
        }
        if (authSessionDetails3 is AuthSessionDetails.AuthSessionStatusError) {
          Elvera.Api.Interfaces.AuthSessionDetails.AuthSessionStatusError authSessionStatusError = (Elvera.Api.Interfaces.AuthSessionDetails.AuthSessionStatusError) @this;
          Elvera.Api.Interfaces.AuthSessionDetails.AuthSessionStatusError authSessionStatusError2 = (Elvera.Api.Interfaces.AuthSessionDetails.AuthSessionStatusError) that;
          Elvera.Auth.Interfaces.AuthStatusError item9 = authSessionStatusError.item;
          Elvera.Auth.Interfaces.AuthStatusError item10 = authSessionStatusError2.item;
          // The AuthStatusError payloads decide the result, compared with the caller's comp.
          return item9.Equals(item10, comp);
        }
        // Reached for tag 2 and for any tag-0 value that is not Established: two
        // _AuthSessionNetError values are equal without any further field being read.
        return true;
      }
      return false;
    }
  }
}
