/*
 * Provides helper functions over a two-case Result type, where a value is either an Ok carrying a
 * success item or an Error carrying a failure item, and callbacks are passed as F# function
 * values. Most functions test the case with a type check and then cast to that case to read its
 * item. Most of them short-circuit: an Error input is rebuilt under the output's type and returned
 * without invoking any callback, while an Ok input's item flows into the supplied function. ap,
 * lift2 and the tuple builders combine several results by staged partial application, checking
 * inputs left to right so the leftmost Error is returned; sequence and mapM fold lists from the
 * right, and ofAny and protect turn thrown exceptions into Error values.
 */
using System;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;

namespace Elvera.Batteries.Errors
{
  [CompilationMapping(SourceConstructFlags.Module)]
  public static partial class Result
  {
    /// <summary>
    /// Case analysis where exactly one callback runs, f for Ok and g for Error, and its return is
    /// the answer, so both must produce the same type b. For example, with f adding one and g
    /// returning zero, Ok 4 gives 5 and any Error gives 0.
    /// </summary>
    [CompilationArgumentCounts(new int[] { 1, 1, 1 })]
    public static b either<a, b, c>(FSharpFunc<a, b> f, FSharpFunc<c, b> g, Result<a, c> _arg1)
    {
      Result<a, c>.Error error_1;
      c item_1;
      if (_arg1 is Result<a, c>.Error)
      {
        error_1 = (Result<a, c>.Error)_arg1;
        item_1 = error_1.item;
        return g.Invoke(item_1);
      }
      else
      {
        var item_ = ((Result<a, c>.Ok)_arg1).item;
        return f.Invoke(item_);
      }
    }

    /// <summary>
    /// The returned Result is always Ok, whatever the input case; only the option inside differs,
    /// produced by the closure chosen for that case. The error type c is therefore free and never
    /// receives a value.
    /// </summary>
    public static Result<FSharpOption<a>, c> optional<a, b, c>(Result<a, b> result)
    {
      // Both closures are built before the case test, but only the one matching the input is
      // invoked.
      FSharpFunc<a, FSharpOption<a>> valFunc = new Result.SomeClosure<a>();
      FSharpFunc<b, FSharpOption<a>> valFunc_1 = new Result.NoneClosure<a, b>(null);
      FSharpOption<a> result_2;
      if (result is Result<a, b>.Error)
      {
        var v = (Result<a, b>.Error)result;
        result_2 = valFunc_1.Invoke(v.item);
      }
      else
      {
        var item_ = ((Result<a, b>.Ok)result).item;
        result_2 = valFunc.Invoke(item_);
      }

      return Result<FSharpOption<a>, c>.NewOk(result_2);
    }

    /// <summary>
    /// Ok becomes Some of its item; an Error is dropped and yields null, which is how FSharpOption
    /// represents None.
    /// </summary>
    public static FSharpOption<a> toOption<a, T1>(Result<a, T1> x)
    {
      if (x is Result<a, T1>.Ok)
      {
        return FSharpOption<a>.Some(
            ((Result<a, T1>.Ok)x).item);
      }
      else
      {
        return null;
      }
    }

    /// <summary>
    /// Mirror of toOption: the Error item becomes Some, and an Ok value is discarded as None
    /// (null).
    /// </summary>
    public static FSharpOption<e> errorToOption<a, e>(Result<a, e> x)
    {
      if (x is Result<a, e>.Error)
      {
        var error = (Result<a, e>.Error)x;
        return FSharpOption<e>.Some(error.item);
      }
      else
      {
        return null;
      }
    }

    /// <summary>
    /// Runs f on x and captures any exception it throws as an Error instead of letting it
    /// propagate; a normal return is wrapped in Ok.
    /// </summary>
    [CompilationArgumentCounts(new int[] { 1, 1 })]
    public static Result<b, Exception> ofAny<a, b>(FSharpFunc<a, b> f, a x)
    {
      Result<b, Exception> result;
      try
      {
        result = Result<b, Exception>.NewOk(f.Invoke(x));
      }
      catch (Exception ex)
      {
        // A RuntimeWrappedException carries a thrown object that is not an Exception, so the
        // wrapped object is unwrapped and stored in place of the wrapper.
        object obj = ex is System.Runtime.CompilerServices.RuntimeWrappedException ? ((System.Runtime.CompilerServices.RuntimeWrappedException)ex).WrappedException : ex;
        result = Result<b, Exception>.NewError((Exception)obj);
      }
      return result;
    }

    /// <summary>
    /// Like ofAny, but f already returns a Result, so an Error that f returns passes through
    /// untouched and is not rewrapped; only a thrown exception is converted.
    /// </summary>
    [CompilationArgumentCounts(new int[] { 1, 1 })]
    public static Result<b, Exception> protect<a, b>(FSharpFunc<a, Result<b, Exception>> f, a x)
    {
      Result<b, Exception> result;
      try
      {
        result = f.Invoke(x);
      }
      catch (Exception ex)
      {
        // Same unwrapping of RuntimeWrappedException as in ofAny.
        object obj = ex is System.Runtime.CompilerServices.RuntimeWrappedException ? ((System.Runtime.CompilerServices.RuntimeWrappedException)ex).WrappedException : ex;
        result = Result<b, Exception>.NewError((Exception)obj);
      }
      return result;
    }

    /// <summary>
    /// Transforms only the Ok value, and f is never called for an Error, which is rebuilt under the
    /// new success type b. For example, mapping doubling over Ok 3 gives Ok 6, while Error e stays
    /// Error e.
    /// </summary>
    [CompilationArgumentCounts(new int[] { 1, 1 })]
    public static Result<b, c> map<a, b, c>(FSharpFunc<a, b> f, Result<a, c> _arg1)
    {
      Result<a, c>.Error error_1;
      c item_1;
      if (_arg1 is Result<a, c>.Error)
      {
        error_1 = (Result<a, c>.Error)_arg1;
        item_1 = error_1.item;
        return Result<b, c>.NewError(item_1);
      }
      else
      {
        var item_ = ((Result<a, c>.Ok)_arg1).item;
        return Result<b, c>.NewOk(f.Invoke(item_));
      }
    }

    /// <summary>
    /// Dual of map: f runs only on the error item, and an Ok item is rebuilt unchanged under the
    /// new error type b.
    /// </summary>
    [CompilationArgumentCounts(new int[] { 1, 1 })]
    public static Result<c, b> mapError<a, b, c>(FSharpFunc<a, b> f, Result<c, a> _arg1)
    {
      Result<c, a>.Error error_1;
      a item_1;
      if (_arg1 is Result<c, a>.Error)
      {
        error_1 = (Result<c, a>.Error)_arg1;
        item_1 = error_1.item;
        return Result<c, b>.NewError(f.Invoke(item_1));
      }
      else
      {
        var item_ = ((Result<c, a>.Ok)_arg1).item;
        return Result<c, b>.NewOk(item_);
      }
    }

    /// <summary>
    /// Changes the error type from b to c through the conversion closure, which is invoked only on
    /// the Error path; an Ok item is carried over unchanged.
    /// </summary>
    public static Result<a, c> convertError<a, b, c>(Result<a, b> x)
    {
      FSharpFunc<b, c> valFunc = new Result.ConvertErrorConversion<b, c>();
      Result<a, b>.Error error;
      b item;
      if (x is Result<a, b>.Error)
      {
        error = (Result<a, b>.Error)x;
        item = error.item;
        return Result<a, c>.NewError(valFunc.Invoke(item));
      }
      else
      {
        return Result<a, c>.NewOk(((Result<a, b>.Ok)x).item);
      }
    }

    /// <summary>
    /// Chains a step that can itself fail. On Ok, the Result from f is returned directly with no
    /// extra wrapping, so f decides the outcome; an Error skips f.
    /// </summary>
    [CompilationArgumentCounts(new int[] { 1, 1 })]
    public static Result<b, c> bind<a, b, c>(FSharpFunc<a, Result<b, c>> f, Result<a, c> result)
    {
      Result<a, c>.Error error;
      c item;
      if (result is Result<a, c>.Error)
      {
        error = (Result<a, c>.Error)result;
        item = error.item;
        return Result<b, c>.NewError(item);
      }
      else
      {
        var item_1 = ((Result<a, c>.Ok)(result)).item;
        return f.Invoke(item_1);
      }
    }

    /// <summary>
    /// If d is Error, that error is returned and e is never examined. If d is Ok, its item is
    /// handed to the closure built around e, and that closure's result is returned.
    /// </summary>
    [CompilationArgumentCounts(new int[] { 1, 1 })]
    public static Result<c, b> combine<a, b, c>(Result<a, b> d, Result<c, b> e)
    {
      // The closure is allocated before the case test, so it is created even when d is Error.
      FSharpFunc<a, Result<c, b>> valFunc = new Result.ConstantResult<a, b, c>(e);
      Result<a, b>.Error error;
      if (d is Result<a, b>.Error)
      {
        error = (Result<a, b>.Error)d;
        return Result<c, b>.NewError(error.item);
      }
      else
      {
        var item = ((Result<a, b>.Ok)d).item;
        return valFunc.Invoke(item);
      }
    }

    /// <summary>
    /// Flattens one level of nesting. An outer Error is rewrapped, and an outer Ok returns the
    /// inner result as is, whether Ok or Error, because Identity returns its argument.
    /// </summary>
    public static Result<a, b> join<a, b>(Result<Result<a, b>, b> x)
    {
      Result<Result<a, b>, b>.Error error;
      if (x is Result<Result<a, b>, b>.Error)
      {
        error = (Result<Result<a, b>, b>.Error)x;
        return Result<a, b>.NewError(error.item);
      }
      else
      {
        var item = ((Result<Result<a, b>, b>.Ok)x).item;
        return Operators.Identity<Result<a, b>>(item);
      }
    }

    /// <summary>
    /// Applies a wrapped function to a wrapped argument. f is checked before x, so when both are
    /// Error the error from f wins: ap(Error a, Error b) gives Error a.
    /// </summary>
    [CompilationArgumentCounts(new int[] { 1, 1 })]
    public static Result<b, e> ap<a, b, e>(Result<FSharpFunc<a, b>, e> f, Result<a, e> x)
    {
      e item;
      if (f is Result<FSharpFunc<a, b>, e>.Error)
      {
        item = ((Result<FSharpFunc<a, b>, e>.Error)(f)).item;
        return Result<b, e>.NewError(item);
      }
      else
      {
        var x1 = (Result<FSharpFunc<a, b>, e>.Ok)f;
        if (x is Result<a, e>.Error)
        {
          item = ((Result<a, e>.Error)(x)).item;
          return Result<b, e>.NewError(item);
        }
        else
        {
          var item_1 = ((Result<a, e>.Ok)x).item;
          var result = x1.item;
          return Result<b, e>.NewOk(result.Invoke(item_1));
        }
      }
    }

    /// <summary>
    /// Lifts a curried two-argument function: f is first partially applied to d's item, then the
    /// resulting function is applied to g's item. When both d and g are Error, d's error is
    /// returned.
    /// </summary>
    [CompilationArgumentCounts(new int[] { 1, 1, 1 })]
    public static Result<c, e> lift2<a, b, c, e>(FSharpFunc<a, FSharpFunc<b, c>> f, Result<a, e> d, Result<b, e> g)
    {
      Result<FSharpFunc<b, c>, e> result;
      Result<FSharpFunc<b, c>, e> result_2;
      Result<a, e>.Error error;
      Result<a, e>.Ok y;
      a item;
      if (d is Result<a, e>.Error)
      {
        error = (Result<a, e>.Error)d;
        result_2 = Result<FSharpFunc<b, c>, e>.NewError(error.item);
      }
      else
      {
        y = (Result<a, e>.Ok)d;
        item = y.item;
        // f runs here as soon as d is Ok, before g is examined, so its work on the first argument
        // happens even when g turns out to be an Error.
        result_2 = Result<FSharpFunc<b, c>, e>.NewOk(f.Invoke(item));
      }
      result = result_2;
      Result<FSharpFunc<b, c>, e>.Error error_1;
      e item_5, item_1;
      if (result is Result<FSharpFunc<b, c>, e>.Error)
      {
        error_1 = (Result<FSharpFunc<b, c>, e>.Error)result;
        item_5 = error_1.item;
        return Result<c, e>.NewError(item_5);
      }
      else
      {
        var x = (Result<FSharpFunc<b, c>, e>.Ok)result;
        if (g is Result<b, e>.Error)
        {
          item_1 = ((Result<b, e>.Error)(g)).item;
          return Result<c, e>.NewError(item_1);
        }
        else
        {
          var item_2 = ((Result<b, e>.Ok)(g)).item;
          var returnValue = x.item;
          return Result<c, e>.NewOk(returnValue.Invoke(item_2));
        }
      }
    }

    /// <summary>
    /// Runs two failing steps in turn on d. f is always invoked, and g runs only when f returns Ok,
    /// receiving its item; an Error from f is rebuilt under the final success type c.
    /// </summary>
    [CompilationArgumentCounts(new int[] { 1, 1, 1 })]
    public static Result<c, e> andThen<a, b, e, c>(FSharpFunc<a, Result<b, e>> f, FSharpFunc<b, Result<c, e>> g, a d)
    {
      Result<b, e> result;
      Result<b, e>.Error error;
      Result<b, e>.Ok y;
      b item;
      result = f.Invoke(d);
      if (result is Result<b, e>.Error)
      {
        error = (Result<b, e>.Error)result;
        return Result<c, e>.NewError(error.item);
      }
      else
      {
        y = (Result<b, e>.Ok)result;
        item = y.item;
        return g.Invoke(item);
      }
    }

    /// <summary>
    /// Returns a closure holding f together with a composition closure; its type takes a step from
    /// d to Result&lt;a, c&gt; and yields a step from d to Result&lt;b, c&gt;.
    /// </summary>
    public static FSharpFunc<FSharpFunc<d, Result<a, c>>, FSharpFunc<d, Result<b, c>>>
        after<a, b, c, d>(FSharpFunc<a, Result<b, c>> f)
    {
      FSharpFunc<FSharpFunc<d, Result<a, c>>, FSharpFunc<FSharpFunc<a, Result<b, c>>, FSharpFunc<d, Result<b, c>>>>
          valFunc = new Result.AfterComposition<a, b, c, d>();
      return new Result.AfterClosure<a, b, c, d>(f, valFunc);
    }

    /// <summary>
    /// Folds the list from the right, starting from Ok of the empty list, so an empty input yields
    /// Ok of the empty list. FoldBack visits elements from last to first, so the folder sees the
    /// rightmost result first.
    /// </summary>
    public static Result
        <FSharpList<a>, e> sequence<a, e>(FSharpList<Result<a, e>> s)
    {
      return ListModule.FoldBack(new Result.SequenceFolder<a, e>(), s,
          Result<FSharpList<a>, e>.NewOk(FSharpList<a>.Empty));
    }

    /// <summary>
    /// ListModule.Map runs f over every element before the fold starts, so f is invoked on all of x
    /// even when an early element yields Error. The mapped results are then folded from the right,
    /// and an empty x gives Ok of the empty list.
    /// </summary>
    [CompilationArgumentCounts(new int[] { 1, 1 })]
    public static Result<FSharpList<b>, c> mapM<a, b, c>(FSharpFunc<a, Result<b, c>> f, FSharpList<a> x)
    {
      return ListModule.FoldBack(new Result.MapMFolder<b, c>(),
          ListModule.Map(f, x), Result<FSharpList<b>, c>.NewOk(FSharpList<b>.Empty));
    }

    /// <summary>
    /// Picks the first success: c is returned if it is Ok, otherwise d is returned as is. With two
    /// Errors, d's error is kept: plus(Error x, Error y) gives Error y.
    /// </summary>
    [CompilationArgumentCounts(new int[] { 1, 1 })]
    public static Result<a, b> plus<a, b>(Result<a, b> c, Result<a, b> d)
    {
      if (c is Result<a, b>.Ok)
      {
        return c;
      }
      else
      {
        return d;
      }
    }

    /// <summary>
    /// Pairs two results in stages: c1's item is fed to the curried tuple constructor, then c2's
    /// item completes it. c2 is looked at only once c1 is Ok, so c1's error wins over c2's.
    /// </summary>
    public static Result<Tuple<a, c>, b> tuple2<a, b, c>(Result<a, b> c1, Result<c, b> c2)
    {
      Result<FSharpFunc<c, Tuple<a, c>>, b> result;
      FSharpFunc<a, FSharpFunc<c, Tuple<a, c>>> valFunc = new Result.MakeTuple2<a, c>();
      Result<a, b>.Error error;
      if (c1 is Result<a, b>.Error)
      {
        error = (Result<a, b>.Error)c1;
        result = Result<FSharpFunc<c, Tuple<a, c>>, b>.NewError(error.item);
      }
      else
      {
        var item_ = ((Result<a, b>.Ok)c1).item;
        result = Result<FSharpFunc<c, Tuple<a, c>>, b>.
            NewOk(valFunc.Invoke(item_));
      }
      Result<FSharpFunc<c, Tuple<a, c>>, b>.Error error_2;
      Result<c, b>.Error error_3;
      b item_8, item_4;
      // result is Error exactly when c1 was Error, so this branch forwards c1's error.
      if (result is Result<FSharpFunc<c, Tuple<a, c>>, b>.Error)
      {
        error_2 = (Result<FSharpFunc<c, Tuple<a, c>>, b>.Error)result;
        item_8 = error_2.item;
        return Result<Tuple<a, c>, b>.NewError(item_8);
      }
      else
      {
        var x1 = (Result<FSharpFunc<c, Tuple<a, c>>, b>.Ok)result;
        if (c2 is Result<c, b>.Error)
        {
          error_3 = (Result<c, b>.Error)c2;
          item_4 = error_3.item;
          return Result<Tuple<a, c>, b>.NewError(item_4);
        }
        else
        {
          var item_5 = ((Result<c, b>.Ok)c2).item;
          var returnValue = x1.item;
          return Result<Tuple<a, c>, b>.NewOk(returnValue.Invoke(item_5));
        }
      }
    }

    /// <summary>
    /// Same staged build as tuple2 with one more argument; each stage either carries the earliest
    /// error forward or applies the partially filled constructor to the next item. With c1 Ok 1, c2
    /// Error e2 and c3 Error e3, the answer is Error e2.
    /// </summary>
    public static Result<Tuple<a, c, d>, b> tuple3<a, b, c, d>(
        Result<a, b> c1, Result<c, b> c2, Result<d, b> c3)
    {
      Result<FSharpFunc<d, Tuple<a, c, d>>, b> result;
      Result<FSharpFunc<c, FSharpFunc<d, Tuple<a, c, d>>>, b> fspipeResult;
      FSharpFunc<a, FSharpFunc<c, FSharpFunc<d, Tuple<a, c, d>>>> valFunc = new Result.MakeTuple3<a, c, d>();
      Result<a, b>.Error error;
      if (c1 is Result<a, b>.Error)
      {
        error = (Result<a, b>.Error)c1;
        fspipeResult = Result<FSharpFunc<c, FSharpFunc<d, Tuple<a, c, d>>>, b>.NewError(error.item);
      }
      else
      {
        var item_ = ((Result<a, b>.Ok)c1).item;
        fspipeResult = Result<FSharpFunc<c, FSharpFunc<d, Tuple<a, c, d>>>, b>.
        NewOk(valFunc.Invoke(item_));
      }
      Result<FSharpFunc<c, FSharpFunc<d, Tuple<a, c, d>>>, b>.Error error_2;
      Result<c, b>.Error error_3;
      b item_16, item_9;
      Result<FSharpFunc<c, FSharpFunc<d, Tuple<a, c, d>>>, b>.Ok y;
      Result<c, b>.Ok y2;
      c item_5;
      FSharpFunc<c, FSharpFunc<d, Tuple<a, c, d>>> returnValue;
      // First stage: forward c1's error if the constructor could not receive c1's item.
      if (fspipeResult is Result<FSharpFunc<c, FSharpFunc<d, Tuple<a, c, d>>>, b>.Error)
      {
        error_2 = (Result<FSharpFunc<c, FSharpFunc<d, Tuple<a, c, d>>>, b>.Error)fspipeResult;
        item_16 = error_2.item;
        result = Result<FSharpFunc<d, Tuple<a, c, d>>, b>.NewError(item_16);
      }
      else if (c2 is Result<c, b>.Error)
      {
        y = (Result<FSharpFunc<c, FSharpFunc<d, Tuple<a, c, d>>>, b>.Ok)fspipeResult;
        error_3 = (Result<c, b>.Error)c2;
        item_9 = error_3.item;
        result = Result<FSharpFunc<d, Tuple<a, c, d>>, b>.NewError(item_9);
      }
      else
      {
        y = (Result<FSharpFunc<c, FSharpFunc<d, Tuple<a, c, d>>>, b>.Ok)fspipeResult;
        y2 = (Result<c, b>.Ok)c2;
        item_5 = y2.item;
        returnValue = y.item;
        result = Result<FSharpFunc<d, Tuple<a, c, d>>, b>.
        NewOk(returnValue.Invoke(item_5));
      }
      Result<FSharpFunc<d, Tuple<a, c, d>>, b>.Error error_4;
      Result<d, b>.Error error_5;
      Result<FSharpFunc<d, Tuple<a, c, d>>, b>.Ok y3;
      Result<d, b>.Ok result_1;
      b item_11, item_6;
      d item_1;
      FSharpFunc<d, Tuple<a, c, d>> returnValue_1;
      // The last stage inspects c3 only if c1 and c2 were both Ok.
      if (result is Result<FSharpFunc<d, Tuple<a, c, d>>, b>.Error)
      {
        error_4 = (Result<FSharpFunc<d, Tuple<a, c, d>>, b>.Error)result;
        item_11 = error_4.item;
        return Result<Tuple<a, c, d>, b>.NewError(item_11);
      }
      else
      {
        y3 = (Result<FSharpFunc<d, Tuple<a, c, d>>, b>.Ok)result;
        if (c3 is Result<d, b>.Error)
        {
          error_5 = ((Result<d, b>.Error)c3);
          item_6 = error_5.item;
          return Result<Tuple<a, c, d>, b>.NewError(item_6);
        }
        else
        {
          result_1 = ((Result<d, b>.Ok)c3);
          item_1 = result_1.item;
          returnValue_1 = y3.item;
          return Result<Tuple<a, c, d>, b>.NewOk(returnValue_1.Invoke(item_1));
        }
      }
    }

    /// <summary>
    /// Four-stage version of tuple3. fspipeResultLvl2, fspipeResult and result hold the constructor
    /// after one, two and three arguments, each either carrying the earliest error or a partially
    /// applied function that needs fewer arguments.
    /// </summary>
    public static Result<Tuple<a, c, d, e>, b> tuple4<a, b, c, d, e>(
        Result<a, b> c1, Result<c, b> c2, Result<d, b> c3, Result<e, b> c4)
    {
      Result<FSharpFunc<e, Tuple<a, c, d, e>>, b> result;
      Result<FSharpFunc<d, FSharpFunc<e, Tuple<a, c, d, e>>>, b> fspipeResult;
      Result<FSharpFunc<c, FSharpFunc<d, FSharpFunc<e, Tuple<a, c, d, e>>>>, b> fspipeResultLvl2;
      FSharpFunc<a, FSharpFunc<c, FSharpFunc<d, FSharpFunc<e, Tuple<a, c, d, e>>>>> valFunc =
          new Result.MakeTuple4<a, c, d, e>();
      Result<a, b>.Error error;
      if (c1 is Result<a, b>.Error)
      {
        error = (Result<a, b>.Error)c1;
        fspipeResultLvl2 = Result<FSharpFunc<c, FSharpFunc<d, FSharpFunc<e, Tuple<a, c, d, e>>>>, b>
        .NewError(error.item);
      }
      else
      {
        var item_ = ((Result<a, b>.Ok)c1).item;
        fspipeResultLvl2 = Result<FSharpFunc<c, FSharpFunc<d, FSharpFunc<e, Tuple<a, c, d, e>>>>, b>.
            NewOk(valFunc.Invoke(item_));
      }
      Result<FSharpFunc<c, FSharpFunc<d, FSharpFunc<e, Tuple<a, c, d, e>>>>, b>.Error error_2;
      Result<c, b>.Error error_3;
      b item_24, item_16;
      Result<FSharpFunc<c, FSharpFunc<d, FSharpFunc<e, Tuple<a, c, d, e>>>>, b>.Ok y;
      Result<c, b>.Ok y2;
      c item_11;
      FSharpFunc<c, FSharpFunc<d, FSharpFunc<e, Tuple<a, c, d, e>>>> returnValue;
      if (fspipeResultLvl2 is Result<FSharpFunc<c, FSharpFunc<d, FSharpFunc<e, Tuple<a, c, d, e>>>>, b>.Error)
      {
        error_2 = (Result<FSharpFunc<c, FSharpFunc<d, FSharpFunc<e, Tuple<a, c, d, e>>>>, b>.Error)fspipeResultLvl2;
        item_24 = error_2.item;
        fspipeResult = Result<FSharpFunc<d, FSharpFunc<e, Tuple<a, c, d, e>>>, b>.NewError(item_24);
      }
      else if (c2 is Result<c, b>.Error)
      {
        y = (Result<FSharpFunc<c, FSharpFunc<d, FSharpFunc<e, Tuple<a, c, d, e>>>>, b>.Ok)fspipeResultLvl2;
        error_3 = (Result<c, b>.Error)c2;
        item_16 = error_3.item;
        fspipeResult = Result<FSharpFunc<d, FSharpFunc<e, Tuple<a, c, d, e>>>, b>.NewError(item_16);
      }
      else
      {
        y = (Result<FSharpFunc<c, FSharpFunc<d, FSharpFunc<e, Tuple<a, c, d, e>>>>, b>.Ok)fspipeResultLvl2;
        y2 = (Result<c, b>.Ok)c2;
        item_11 = y2.item;
        returnValue = y.item;
        fspipeResult = Result<FSharpFunc<d, FSharpFunc
            <e, Tuple<a, c, d, e>>>, b>.NewOk(returnValue.Invoke(item_11));
      }
      Result<FSharpFunc<d, FSharpFunc<e, Tuple<a, c, d, e>>>, b>.Error error_4;
      Result<d, b>.Error error_6;
      Result<FSharpFunc<d, FSharpFunc<e, Tuple<a, c, d, e>>>, b>.Ok y3;
      Result<d, b>.Ok result_1;
      b item_18, item_9;
      d item_4;
      FSharpFunc<d, FSharpFunc<e, Tuple<a, c, d, e>>> returnValue_1;
      if (fspipeResult is Result<FSharpFunc<d, FSharpFunc<e, Tuple<a, c, d, e>>>, b>.Error)
      {
        error_4 = (Result<FSharpFunc<d, FSharpFunc<e, Tuple<a, c, d, e>>>, b>.Error)fspipeResult;
        item_18 = error_4.item;
        result = Result<FSharpFunc<e, Tuple<a, c, d, e>>, b>.NewError(item_18);
      }
      else
      {
        y3 = (Result<FSharpFunc<d, FSharpFunc<e, Tuple<a, c, d, e>>>, b>.Ok)fspipeResult;
        // c3 is examined only when c1 and c2 were both Ok.
        if (c3 is Result<d, b>.Error)
        {
          error_6 = ((Result<d, b>.Error)c3);
          item_9 = error_6.item;
          result = Result<FSharpFunc<e, Tuple<a, c, d, e>>, b>.NewError(item_9);
        }
        else
        {
          result_1 = ((Result<d, b>.Ok)c3);
          item_4 = result_1.item;
          returnValue_1 = y3.item;
          result = Result<FSharpFunc<e, Tuple<a, c, d, e>>, b>.
              NewOk(returnValue_1.Invoke(item_4));
        }
      }

      Result<FSharpFunc<e, Tuple<a, c, d, e>>, b>.Error error_5;
      Result<e, b>.Error error_7;
      Result<FSharpFunc<e, Tuple<a, c, d, e>>, b>.Ok y4;
      Result<e, b>.Ok result_2;
      b item_6, item_2;
      e item_7;
      FSharpFunc<e, Tuple<a, c, d, e>> returnValue_2;

      // Final stage: c4's item completes the tuple, or else the first Error among c1 to c4, in
      // argument order, is returned.
      if (result is Result<FSharpFunc<e, Tuple<a, c, d, e>>, b>.Error)
      {
        error_5 = (Result<FSharpFunc<e, Tuple<a, c, d, e>>, b>.Error)result;
        item_6 = error_5.item;
        return Result<Tuple<a, c, d, e>, b>.NewError(item_6);
      }
      else
      {
        y4 = (Result<FSharpFunc<e, Tuple<a, c, d, e>>, b>.Ok)result;
        if (c4 is Result<e, b>.Error)
        {
          error_7 = ((Result<e, b>.Error)c4);
          item_2 = error_7.item;
          return Result<Tuple<a, c, d, e>, b>.NewError(item_2);
        }
        else
        {
          result_2 = ((Result<e, b>.Ok)c4);
          item_7 = result_2.item;
          returnValue_2 = y4.item;
          return Result<Tuple<a, c, d, e>, b>.NewOk(returnValue_2.Invoke(item_7));
        }
      }
    }
  }
}
