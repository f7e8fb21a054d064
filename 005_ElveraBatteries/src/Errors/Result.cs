/*
 * Represents a value that is either a success (Ok) holding a TSuccess or a failure (Error) holding
 * a TError, using a base class with two nested case subclasses. Callers create values only through
 * NewOk and NewError. IsOk, IsError and Tag test the case with type checks. Equality, hashing and
 * ordering compare the case first and then pass the held items to F# generic comparison helpers.
 * Most of the static combinators short-circuit: an Error input is rewrapped under the result type
 * and the supplied function is not called.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Microsoft.FSharp.Core;

namespace Elvera.Batteries.Errors {
  using static Microsoft.FSharp.Core.LanguagePrimitives;

  [StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
  [DebuggerDisplay("{__DebugDisplay(),nq}")]
  [CompilationMapping(SourceConstructFlags.SumType)]
  [Serializable]
  public abstract partial class Result<TSuccess, TError> : IEquatable<Result<TSuccess, TError>>, IStructuralEquatable, IComparable<Result<TSuccess, TError>>, IComparable, IStructuralComparable {
    /// <summary>
    /// Internal, and so are the case constructors, so code outside this assembly cannot add cases;
    /// the casts below treat any non-Error value as Ok.
    /// </summary>
    [DebuggerNonUserCode]
    internal Result() {
    }

    /// <summary>
    /// Case index 0, matching the value Tag reports for Ok.
    /// </summary>
    [CompilationMapping(SourceConstructFlags.UnionCase, 0)]
    public static Result<TSuccess, TError> NewOk(TSuccess item) {
      return new Ok(item);
    }

    [DebuggerNonUserCode]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public bool IsOk {
      [DebuggerNonUserCode]
      get { return this is Ok; }
    }

    [CompilationMapping(SourceConstructFlags.UnionCase, 1)]
    public static Result<TSuccess, TError> NewError(TError item) {
      return new Error(item);
    }

    [DebuggerNonUserCode]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public bool IsError {
      [DebuggerNonUserCode]
      get { return this is Error; }
    }

    [DebuggerNonUserCode]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Tag {
      [DebuggerNonUserCode]
      get {
        // Ok maps to 0 and Error to 1, so comparing tags orders every Ok before every Error.
        return this is Error
          ? 1
          : 0;
      }
    }

    [Serializable]
    [SpecialName]
    [DebuggerTypeProxy(typeof(Result<,>.OkDebugTypeProxy))]
    [DebuggerDisplay("{__DebugDisplay(),nq}")]
    public class Ok : Result<TSuccess, TError> {
      /// <summary>
      /// Held success value; the comparison, hashing and combinator code read this field directly
      /// rather than going through Item.
      /// </summary>
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal readonly TSuccess item;

      [DebuggerNonUserCode]
      internal Ok(TSuccess item) {
        this.item = item;
      }

      [DebuggerNonUserCode]
      [CompilationMapping(SourceConstructFlags.Field, 0, 0)]
      public TSuccess Item {
        [DebuggerNonUserCode]
        get { return item; }
      }
    }

    [Serializable]
    [SpecialName]
    [DebuggerTypeProxy(typeof(Result<,>.ErrorDebugTypeProxy))]
    [DebuggerDisplay("{__DebugDisplay(),nq}")]
    public class Error : Result<TSuccess, TError> {
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal readonly TError item;

      [DebuggerNonUserCode]
      internal Error(TError item) {
        this.item = item;
      }

      [DebuggerNonUserCode]
      [CompilationMapping(SourceConstructFlags.Field, 1, 0)]
      public TError Item {
        [DebuggerNonUserCode]
        get { return item; }
      }
    }

    /// <summary>
    /// Debugger proxy that shows only the held item of an Ok and hides the internal field;
    /// ErrorDebugTypeProxy does the same for Error.
    /// </summary>
    [SpecialName]
    internal class OkDebugTypeProxy {
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal Ok _obj;

      [DebuggerNonUserCode]
      public OkDebugTypeProxy(Ok obj) {
        _obj = obj;
      }

      [DebuggerNonUserCode]
      [CompilationMapping(SourceConstructFlags.Field, 0, 0)]
      public TSuccess Item {
        [DebuggerNonUserCode]
        get { return _obj.item; }
      }
    }

    [SpecialName]
    internal class ErrorDebugTypeProxy {
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal Error _obj;

      [DebuggerNonUserCode]
      public ErrorDebugTypeProxy(Error obj) {
        _obj = obj;
      }

      [DebuggerNonUserCode]
      [CompilationMapping(SourceConstructFlags.Field, 1, 0)]
      public TError Item {
        [DebuggerNonUserCode]
        get { return _obj.item; }
      }
    }

    [DebuggerNonUserCode]
    [SpecialName]
    internal object __DebugDisplay() {
      return ExtraTopLevelOperators.PrintFormatToString(new PrintfFormat<FSharpFunc<Result<TSuccess, TError>, string>, Unit, string, string, string>("%+0.8A")).Invoke(this);
    }

    /// <summary>
    /// Uses the same structured %A rendering, so the output shows the case name and the held item.
    /// </summary>
    public override string ToString() {
      return ExtraTopLevelOperators.PrintFormatToString(new PrintfFormat<FSharpFunc<Result<TSuccess, TError>, string>, Unit, string, string, Result<TSuccess, TError>>("%+A")).Invoke(this);
    }

    /// <summary>
    /// Orders by case first, then by item using F#'s generic comparer. For example, Ok 5 against
    /// Error "x" gives 0 - 1 = -1, so Ok sorts first, while Ok 3 against Ok 7 compares 3 with 7. A
    /// null argument sorts below any value, returning 1.
    /// </summary>
    public int CompareTo(Result<TSuccess, TError> obj) {
      if (this != null) {
        if (obj != null) {
          int num = this is Error ? 1 : 0;
          int num2 = obj is Error ? 1 : 0;
          if (num == num2) {
            if (this is Ok) {
              Ok ok = (Ok) this;
              Ok ok2 = (Ok) obj;
              IComparer genericComparer = GenericComparer;
              TSuccess item = ok.item;
              TSuccess item2 = ok2.item;
              return HashCompare.GenericComparisonWithComparerIntrinsic(
                genericComparer, item, item2);
            }
            Error error = (Error) this;
            Error error2 = (Error) obj;
            IComparer comparer2 = GenericComparer;
            TError item3 = error.item;
            TError item4 = error2.item;
            return HashCompare.GenericComparisonWithComparerIntrinsic(
              comparer2, item3, item4);
          }
          // The tags differ here, so the result is -1 for Ok against Error and 1 for Error against
          // Ok.
          return num - num2;
        }
        return 1;
      }
      if (obj != null) {
        return -1;
      }
      return 0;
    }

    /// <summary>
    /// The cast throws InvalidCastException for an object that is not this Result type; null passes
    /// the cast and compares as 1.
    /// </summary>
    public int CompareTo(object obj) {
      return CompareTo((Result<TSuccess, TError>) obj);
    }

    /// <summary>
    /// Same ordering as the typed CompareTo, but the items are compared with the caller's comparer,
    /// so structural comparison passes that comparer down to nested items.
    /// </summary>
    public int CompareTo(object obj,
      IComparer comp) {
      Result<TSuccess, TError> x = (Result<TSuccess, TError>) obj;
      if (this != null) {
        if (x != null) {
          int num = this is Error ? 1 : 0;
          int num2 = x is Error ? 1 : 0;
          if (num == num2) {
            if (this is Ok) {
              Ok ok = (Ok) this;
              Ok ok2 = (Ok) x;
              TSuccess item = ok.item;
              TSuccess item2 = ok2.item;
              return HashCompare.GenericComparisonWithComparerIntrinsic(
                comp, item, item2);
            }
            Error error = (Error) this;
            Error error2 = (Error) x;
            TError item3 = error.item;
            TError item4 = error2.item;
            return HashCompare.GenericComparisonWithComparerIntrinsic(
              comp, item3, item4);
          }
          return num - num2;
        }
        return 1;
      }
      if (x != null) {
        return -1;
      }
      return 0;
    }

    /// <summary>
    /// Mixes the case tag into the item hash with a shift-and-add step. With an item hash of 10, Ok
    /// starts from 0 and yields -1640531527 + 10 = -1640531517. Error starts from 1 and adds (1
    /// &lt;&lt; 6) + (1 &gt;&gt; 2) = 64, yielding -1640531453. Equal items held in different cases
    /// therefore hash differently.
    /// </summary>
    public int GetHashCode(
      IEqualityComparer comp) {
      if (this != null) {
        int hashCode = 0;
        if (this is Ok) {
          Ok ok = (Ok) this;
          hashCode = 0;
          int num2 = -1640531527;
          TSuccess item = ok.item;
          hashCode = num2 +
                     (HashCompare.GenericHashWithComparerIntrinsic(comp,
                        item) +
                      ((hashCode << 6) + (hashCode >> 2)));
          return hashCode;
        }

        Error error = (Error) this;
        hashCode = 1;
        int num3 = -1640531527;
        TError item2 = error.item;
        hashCode = num3 +
                   (HashCompare.GenericHashWithComparerIntrinsic(comp,
                      item2) +
                    ((hashCode << 6) + (hashCode >> 2)));
        return hashCode;
      }
      return 0;
    }

    /// <summary>
    /// Sealed, so the case classes cannot override it; it delegates to the comparer overload with
    /// F#'s generic equality comparer.
    /// </summary>
    public sealed override int GetHashCode() {
      return GetHashCode(GenericEqualityComparer);
    }

    /// <summary>
    /// Returns false for any object that is not this Result type or that holds the other case;
    /// otherwise it compares the items with the given comparer.
    /// </summary>
    public bool Equals(object obj,
      IEqualityComparer comp) {
      if (this != null) {
        Result<TSuccess, TError> result = obj as Result<TSuccess, TError>;
        if (result != null) {
          int num = this is Error ? 1 : 0;
          int num2 = result is Error ? 1 : 0;
          if (num == num2) {
            if (this is Ok) {
              Ok ok = (Ok) this;
              Ok ok2 = (Ok) result;
              TSuccess item = ok.item;
              TSuccess item2 = ok2.item;
              return HashCompare.GenericEqualityWithComparerIntrinsic(
                comp, item, item2);
            }
            Error error = (Error) this;
            Error error2 = (Error) result;
            TError item3 = error.item;
            TError item4 = error2.item;
            return HashCompare.GenericEqualityWithComparerIntrinsic(
              comp, item3, item4);
          }
          return false;
        }
        return false;
      }
      return obj == null;
    }

    /// <summary>
    /// Makes the same case test, then compares the items with F#'s equivalence-relation generic
    /// equality instead of a caller-supplied comparer.
    /// </summary>
    public bool Equals(Result<TSuccess, TError> obj) {
      if (this != null) {
        if (obj != null) {
          int num = this is Error ? 1 : 0;
          int num2 = obj is Error ? 1 : 0;
          if (num == num2) {
            if (this is Ok) {
              Ok ok = (Ok) this;
              Ok ok2 = (Ok) obj;
              TSuccess item = ok.item;
              TSuccess item2 = ok2.item;
              return HashCompare.GenericEqualityERIntrinsic(item,
                item2);
            }
            Error error = (Error) this;
            Error error2 = (Error) obj;
            TError item3 = error.item;
            TError item4 = error2.item;
            return HashCompare.GenericEqualityERIntrinsic(item3,
              item4);
          }
          return false;
        }
        return false;
      }
      return obj == null;
    }

    /// <summary>
    /// Null or an object of another type gives false; anything else goes to the typed Equals.
    /// </summary>
    public sealed override bool Equals(object obj) {
      Result<TSuccess, TError> result = obj as Result<TSuccess, TError>;
      if (result != null) {
        return Equals(result);
      }
      return false;
    }

    /// <summary>
    /// Maps the success value. On Ok, f runs and its result is wrapped in a new Ok. On Error, the
    /// item is kept but rebuilt under the new success type, because a Result&lt;a,c&gt;.Error
    /// cannot be returned as a Result&lt;b,c&gt;.
    /// </summary>
    [SpecialName]
    public static Result<b, c> op_LessBangGreater<a, b, c>(FSharpFunc<a, b> f,
      Result<a, c> x) {
      if (x is Result<a, c>.Error) {
        Result<a, c>.Error error = (Result<a, c>.Error) x;
        return Result<b, c>.NewError(error.item);
      }
      Result<a, c>.Ok ok = (Result<a, c>.Ok) x;
      a item = ok.item;
      return Result<b, c>.NewOk(f.Invoke(item));
    }

    /// <summary>
    /// Chains a step that may fail. On Ok the item goes to f and f's Result is returned as is; on
    /// Error f is never called and the error is rewrapped.
    /// </summary>
    [SpecialName]
    public static Result<c, b> op_GreaterGreaterEquals<a, b, c>(
      Result<a, b> x, FSharpFunc<a, Result<c, b>> f) {
      if (x is Result<a, b>.Error) {
        Result<a, b>.Error error = (Result<a, b>.Error) x;
        return Result<c, b>.NewError(error.item);
      }
      Result<a, b>.Ok ok = (Result<a, b>.Ok) x;
      return f.Invoke(ok.item);
    }

    /// <summary>
    /// Same bind as above, with the function taken as the first argument.
    /// </summary>
    [SpecialName]
    public static Result<b, c> op_EqualsLessLess<a, b, c>(
      FSharpFunc<a, Result<b, c>> f, Result<a, c> x) {
      if (x is Result<a, c>.Error) {
        Result<a, c>.Error error = (Result<a, c>.Error) x;
        return Result<b, c>.NewError(error.item);
      }
      Result<a, c>.Ok ok = (Result<a, c>.Ok) x;
      return f.Invoke(ok.item);
    }

    /// <summary>
    /// Applies a wrapped function to a wrapped value. f is checked first, so when both are Error
    /// the error from f wins: Error "a" with Error "b" gives Error "a". The function runs only when
    /// both are Ok.
    /// </summary>
    [SpecialName]
    public static Result<b, c> op_LessMultiplyGreater<a, b, c>(
      Result<FSharpFunc<a, b>, c> f, Result<a, c> x) {
      if (f is Result<FSharpFunc<a, b>, c>.Error) {
        c error = ((Result<FSharpFunc<a, b>, c>.Error) f).item;
        return Result<b, c>.NewError(error);
      }
      Result<FSharpFunc<a, b>, c>.Ok ok = (Result<FSharpFunc<a, b>, c>.Ok) f;
      if (x is Result<a, c>.Error) {
        c error2 = ((Result<a, c>.Error) x).item;
        return Result<b, c>.NewError(error2);
      }
      Result<a, c>.Ok ok2 = (Result<a, c>.Ok) x;
      a item = ok2.item;
      FSharpFunc<a, b> func = ok.item;
      return Result<b, c>.NewOk(func.Invoke(item));
    }

    /// <summary>
    /// Picks the first success: c if it is Ok, otherwise d as given, so when both fail d's error is
    /// returned.
    /// </summary>
    [SpecialName]
    public static Result<a, b> op_LessBarGreater<a, b>(
      Result<a, b> c, Result<a, b> d) {
      if (c is Result<a, b>.Ok) {
        return c;
      }
      return d;
    }

    /// <summary>
    /// Composes two failing steps left to right. Nothing runs until the returned function is
    /// invoked, and g is skipped when f returns Error.
    /// </summary>
    [SpecialName]
    public static FSharpFunc<a, Result<d, c>> op_GreaterEqualsGreater<a, b, c, d>(
      FSharpFunc<a, Result<b, c>> f, FSharpFunc<b, Result<d, c>> g) {
      return FSharpFunc<a, Result<d, c>>.FromConverter(
        x => op_GreaterGreaterEquals(f.Invoke(x), g));
    }

    /// <summary>
    /// Composes in the other order: the returned function runs g first and feeds its Ok item to f.
    /// </summary>
    [SpecialName]
    public static FSharpFunc<d, Result<b, c>> op_LessEqualsLess<a, b, c, d>(
      FSharpFunc<a, Result<b, c>> f, FSharpFunc<d, Result<a, c>> g) {
      return FSharpFunc<d, Result<b, c>>.FromConverter(
        x => op_GreaterGreaterEquals(g.Invoke(x), f));
    }

    /// <summary>
    /// Sequences two results and keeps the second. An Error in d is rewrapped and returned;
    /// otherwise f is returned and d's Ok item is discarded. The caller has already evaluated f in
    /// either case.
    /// </summary>
    [SpecialName]
    public static Result<c, b> op_GreaterGreaterDot<a, b, c>(
      Result<a, b> d, Result<c, b> f) {
      if (d is Result<a, b>.Error) {
        Result<a, b>.Error error = (Result<a, b>.Error) d;
        return Result<c, b>.NewError(error.item);
      }
      return f;
    }
  }
}
