/*
 * Builds short-circuiting composition of Result values, together with the builder methods for it.
 * Each step checks whether a Result is Error; if it is, the step re-wraps the error item under the
 * new Ok type and stops. Otherwise it unwraps the Ok item and passes it on. The folder closures
 * merge a head Result into an accumulated list Result by prepending, and the MakeTuple closures
 * build tuples of two to eight items. ResultBuilder exposes Bind, Combine, TryWith and TryFinally,
 * so chained steps stop at the first Error.
 */
using System;
using System.Diagnostics;
using Elvera.Batteries.Errors;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;

namespace Elvera.Batteries.Errors
{
  public static partial class Result
  {
    internal sealed partial class AfterComposition<a, b, c, d> : OptimizedClosures.FSharpFunc<FSharpFunc<d, Result<a, c>>, FSharpFunc<a, Result<b, c>>, d, Result<b, c>>
    {
      /// <summary>
      /// Runs f on e first, and runs g only if f succeeds. For example, if f returns Error "x", the
      /// result is Error "x" and g never runs. If f returns Ok 3, the result is exactly what g(3)
      /// returns.
      /// </summary>
      public override Result<b, c> Invoke(FSharpFunc<d, Result<a, c>> f, FSharpFunc<a, Result<b, c>> g, d e)
      {
        Result<a, c> result = f.Invoke(e);
        Result<a, c>.Error error;
        if (result is Result<a, c>.Error)
        {
          error = (Result<a, c>.Error)result;
          // The error item is copied into a new Result<b, c> because the Ok type changes from a to
          // b, so the original Error value cannot be reused as is.
          return Result<b, c>.NewError(error.item);
        }
        // Any result that is not Error is taken as Ok here; the cast would throw for any other
        // case.
        Result<a, c>.Ok ok = (Result<a, c>.Ok)result;
        return g.Invoke(ok.item);
      }
    }
    [Serializable]
    internal sealed class AfterClosure<a, b, c, d> : FSharpFunc<FSharpFunc<d, Result<a, c>>, FSharpFunc<d, Result<b, c>>>
    {
      /// <summary>
      /// The second step of the pipeline, captured when the closure is built and supplied to
      /// compose on every invocation.
      /// </summary>
      public FSharpFunc<a, Result<b, c>> next;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public FSharpFunc<FSharpFunc<d, Result<a, c>>, FSharpFunc<FSharpFunc<a, Result<b, c>>, FSharpFunc<d, Result<b, c>>>> compose;
      [DebuggerNonUserCode]
      internal AfterClosure(FSharpFunc<a, Result<b, c>> next, FSharpFunc<FSharpFunc<d, Result<a, c>>, FSharpFunc<FSharpFunc<a, Result<b, c>>, FSharpFunc<d, Result<b, c>>>> compose)
      {
        this.next = next;
        this.compose = compose;
      }
      public override FSharpFunc<d, Result<b, c>> Invoke(FSharpFunc<d, Result<a, c>> first)
      {
        // InvokeFast applies compose to first and next in one call when compose supports
        // two-argument invocation, which avoids building an intermediate closure. The argument
        // order matters: first runs before next.
        return FSharpFunc<FSharpFunc<d, Result<a, c>>, FSharpFunc<a, Result<b, c>>>.InvokeFast<FSharpFunc<d, Result<b, c>>>(compose, first, next);
      }
    }
    [Serializable]
    internal sealed class SequenceCons<a> : OptimizedClosures.FSharpFunc<a, FSharpList<a>, FSharpList<a>>
    {
      [DebuggerNonUserCode]
      internal SequenceCons()
      {
      }
      public override FSharpList<a> Invoke(a head, FSharpList<a> tail)
      {
        // Partially applying this closure to a head yields a function that prepends that head to
        // any list.
        return FSharpList<a>.Cons(head, tail);
      }
    }
    [Serializable]
    internal sealed class SequenceFolder<a, e> : OptimizedClosures.FSharpFunc<Result<a, e>, Result<FSharpList<a>, e>, Result<FSharpList<a>, e>>
    {
      [DebuggerNonUserCode]
      internal SequenceFolder()
      {
      }
      /// <summary>
      /// One fold step. The head is checked before the tail, so when both are Error the head's
      /// error is the one returned. For example, head Error "a" and tail Error "b" give Error "a".
      /// Head Ok 1 and tail Ok [2; 3] give Ok [1; 2; 3].
      /// </summary>
      public override Result<FSharpList<a>, e> Invoke(Result<a, e> head, Result<FSharpList<a>, e> tail)
      {
        // A fresh cons closure is made on each step; applying it to the head value produces the
        // prepend function used below.
        FSharpFunc<a, FSharpFunc<FSharpList<a>, FSharpList<a>>> cons = new Result.SequenceCons<a>();
        Result<FSharpFunc<FSharpList<a>, FSharpList<a>>, e> prepend;
        Result<a, e>.Error headError;
        Result<a, e>.Ok headOk;
        a headValue;
        Result<FSharpFunc<FSharpList<a>, FSharpList<a>>, e> mapped;
        if (head is Result<a, e>.Error)
        {
          headError = (Result<a, e>.Error)head;
          mapped = Result<FSharpFunc<FSharpList<a>, FSharpList<a>>, e>.NewError(headError.item);
        }
        else
        {
          headOk = (Result<a, e>.Ok)head;
          headValue = headOk.item;
          // cons.Invoke(headValue) is a partial application, so mapped holds a list-to-list
          // function rather than a list.
          mapped = Result<FSharpFunc<FSharpList<a>, FSharpList<a>>, e>.NewOk(cons.Invoke(headValue));
        }
        prepend = mapped;
        e error;
        // This is the apply step: an Error in the wrapped function or in the tail ends the step.
        // The tail is examined only after the head has succeeded.
        if (prepend is Result<FSharpFunc<FSharpList<a>, FSharpList<a>>, e>.Error)
        {
          error = ((Result<FSharpFunc<FSharpList<a>, FSharpList<a>>, e>.Error)prepend).item;
          return Result<FSharpList<a>, e>.NewError(error);
        }
        Result<FSharpFunc<FSharpList<a>, FSharpList<a>>, e>.Ok prependOk = (Result<FSharpFunc<FSharpList<a>, FSharpList<a>>, e>.Ok)prepend;
        if (tail is Result<FSharpList<a>, e>.Error)
        {
          error = ((Result<FSharpList<a>, e>.Error)tail).item;
          return Result<FSharpList<a>, e>.NewError(error);
        }
        Result<FSharpList<a>, e>.Ok tailOk = (Result<FSharpList<a>, e>.Ok)tail;
        FSharpList<a> tailValue = tailOk.item;
        FSharpFunc<FSharpList<a>, FSharpList<a>> prependFunc = prependOk.item;
        // Prepending keeps the result in the same order as the fold input, because each head goes
        // in front of the list built from the items after it.
        return Result<FSharpList<a>, e>.NewOk(prependFunc.Invoke(tailValue));
      }
    }
    [Serializable]
    internal sealed class MapMCons<b> : OptimizedClosures.FSharpFunc<b, FSharpList<b>, FSharpList<b>>
    {
      [DebuggerNonUserCode]
      internal MapMCons()
      {
      }
      public override FSharpList<b> Invoke(b head, FSharpList<b> tail)
      {
        return FSharpList<b>.Cons(head, tail);
      }
    }
    [Serializable]
    internal sealed class MapMFolder<b, c> : OptimizedClosures.FSharpFunc<Result<b, c>, Result<FSharpList<b>, c>, Result<FSharpList<b>, c>>
    {
      [DebuggerNonUserCode]
      internal MapMFolder()
      {
      }
      /// <summary>
      /// Same logic as SequenceFolder: the head's error takes priority over the tail's error, and a
      /// successful head is prepended onto a successful tail.
      /// </summary>
      public override Result<FSharpList<b>, c> Invoke(Result<b, c> head, Result<FSharpList<b>, c> tail)
      {
        FSharpFunc<b, FSharpFunc<FSharpList<b>, FSharpList<b>>> cons = new Result.MapMCons<b>();
        Result<FSharpFunc<FSharpList<b>, FSharpList<b>>, c> prepend;
        Result<b, c>.Error headError;
        Result<b, c>.Ok headOk;
        b headValue;
        Result<FSharpFunc<FSharpList<b>, FSharpList<b>>, c> mapped;
        if (head is Result<b, c>.Error)
        {
          headError = (Result<b, c>.Error)head;
          mapped = Result<FSharpFunc<FSharpList<b>, FSharpList<b>>, c>.NewError(headError.item);
        }
        else
        {
          headOk = (Result<b, c>.Ok)head;
          headValue = headOk.item;
          // Partial application of cons to the head value, giving a function that prepends that
          // value to the tail list.
          mapped = Result<FSharpFunc<FSharpList<b>, FSharpList<b>>, c>.NewOk(cons.Invoke(headValue));
        }
        prepend = mapped;
        c error;
        if (prepend is Result<FSharpFunc<FSharpList<b>, FSharpList<b>>, c>.Error)
        {
          error = ((Result<FSharpFunc<FSharpList<b>, FSharpList<b>>, c>.Error)prepend).item;
          return Result<FSharpList<b>, c>.NewError(error);
        }
        Result<FSharpFunc<FSharpList<b>, FSharpList<b>>, c>.Ok prependOk = (Result<FSharpFunc<FSharpList<b>, FSharpList<b>>, c>.Ok)prepend;
        // This check is reached only when the head was Ok, so an Error tail is returned only when
        // there is no head error.
        if (tail is Result<FSharpList<b>, c>.Error)
        {
          error = ((Result<FSharpList<b>, c>.Error)tail).item;
          return Result<FSharpList<b>, c>.NewError(error);
        }
        Result<FSharpList<b>, c>.Ok tailOk = (Result<FSharpList<b>, c>.Ok)tail;
        FSharpList<b> tailValue = tailOk.item;
        FSharpFunc<FSharpList<b>, FSharpList<b>> prependFunc = prependOk.item;
        return Result<FSharpList<b>, c>.NewOk(prependFunc.Invoke(tailValue));
      }
    }
    [Serializable]
    internal sealed class MakeTuple2<a, c> : OptimizedClosures.FSharpFunc<a, c, Tuple<a, c>>
    {
      [DebuggerNonUserCode]
      internal MakeTuple2()
      {
      }
      /// <summary>
      /// Uncurried two-argument pairing, invoked directly with both values.
      /// </summary>
      public override Tuple<a, c> Invoke(a first, c second)
      {
        return new Tuple<a, c>(first, second);
      }
    }
    [Serializable]
    internal sealed class MakeTuple3<a, c, d> : OptimizedClosures.FSharpFunc<a, c, d, Tuple<a, c, d>>
    {
      [DebuggerNonUserCode]
      internal MakeTuple3()
      {
      }
      /// <summary>
      /// Builds a three-item tuple in argument order.
      /// </summary>
      public override Tuple<a, c, d> Invoke(a first, c second, d third)
      {
        return new Tuple<a, c, d>(first, second, third);
      }
    }
    [Serializable]
    internal sealed class MakeTuple4<a, c, d, e> : OptimizedClosures.FSharpFunc<a, c, d, e, Tuple<a, c, d, e>>
    {
      [DebuggerNonUserCode]
      internal MakeTuple4()
      {
      }
      public override Tuple<a, c, d, e> Invoke(a first, c second, d third, e fourth)
      {
        return new Tuple<a, c, d, e>(first, second, third, fourth);
      }
    }
    [Serializable]
    internal sealed class MakeTuple5<a, c, d, e, f> : OptimizedClosures.FSharpFunc<a, c, d, e, f, Tuple<a, c, d, e, f>>
    {
      [DebuggerNonUserCode]
      internal MakeTuple5()
      {
      }
      public override Tuple<a, c, d, e, f> Invoke(a first, c second, d third, e fourth, f fifth)
      {
        return new Tuple<a, c, d, e, f>(first, second, third, fourth, fifth);
      }
    }
    [Serializable]
    internal sealed class MakeTuple6<a, c, d, e, f, g> : OptimizedClosures.FSharpFunc<a, c, d, e, f, FSharpFunc<g, Tuple<a, c, d, e, f, g>>>
    {
      [DebuggerNonUserCode]
      internal MakeTuple6()
      {
      }
      [DebuggerNonUserCode]
      public override FSharpFunc<g, Tuple<a, c, d, e, f, g>> Invoke(a first, c second, d third, e fourth, f fifth)
      {
        // For six or more items, Invoke accepts only the first five values and returns a closure
        // holding them. The remaining values arrive through that closure's own Invoke.
        return new Result.MakeTuple6Rest<a, c, d, e, f, g>(this, first, second, third, fourth, fifth);
      }
    }
    [Serializable]
    internal sealed class MakeTuple6Rest<T0, T1, T2, T3, f, g> : FSharpFunc<g, Tuple<T0, T1, T2, T3, f, g>>
    {
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public Result.MakeTuple6<T0, T1, T2, T3, f, g> owner;
      public T0 first;
      public T1 second;
      public T2 third;
      public T3 fourth;
      public f fifth;
      [DebuggerNonUserCode]
      internal MakeTuple6Rest(Result.MakeTuple6<T0, T1, T2, T3, f, g> owner, T0 first, T1 second, T2 third, T3 fourth, f fifth)
      {
        this.owner = owner;
        this.first = first;
        this.second = second;
        this.third = third;
        this.fourth = fourth;
        this.fifth = fifth;
      }
      /// <summary>
      /// The sixth value completes the tuple; the five captured values keep their positions.
      /// </summary>
      public override Tuple<T0, T1, T2, T3, f, g> Invoke(g sixth)
      {
        return new Tuple<T0, T1, T2, T3, f, g>(first, second, third, fourth, fifth, sixth);
      }
    }
    [Serializable]
    internal sealed class MakeTuple7<a, c, d, e, f, g, h> : OptimizedClosures.FSharpFunc<a, c, d, e, f, FSharpFunc<g, FSharpFunc<h, Tuple<a, c, d, e, f, g, h>>>>
    {
      [DebuggerNonUserCode]
      internal MakeTuple7()
      {
      }
      [DebuggerNonUserCode]
      public override FSharpFunc<g, FSharpFunc<h, Tuple<a, c, d, e, f, g, h>>> Invoke(a first, c second, d third, e fourth, f fifth)
      {
        // Captures the first five values; the returned closure then takes the sixth and seventh
        // values together.
        return new Result.MakeTuple7Rest<a, c, d, e, f, g, h>(this, first, second, third, fourth, fifth);
      }
    }
    [Serializable]
    internal sealed class MakeTuple7Rest<T0, T1, T2, T3, f, g, h> : OptimizedClosures.FSharpFunc<g, h, Tuple<T0, T1, T2, T3, f, g, h>>
    {
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public Result.MakeTuple7<T0, T1, T2, T3, f, g, h> owner;
      public T0 first;
      public T1 second;
      public T2 third;
      public T3 fourth;
      public f fifth;
      [DebuggerNonUserCode]
      internal MakeTuple7Rest(Result.MakeTuple7<T0, T1, T2, T3, f, g, h> owner, T0 first, T1 second, T2 third, T3 fourth, f fifth)
      {
        this.owner = owner;
        this.first = first;
        this.second = second;
        this.third = third;
        this.fourth = fourth;
        this.fifth = fifth;
      }
      /// <summary>
      /// Takes the sixth and seventh values in one call and builds the seven-item tuple.
      /// </summary>
      public override Tuple<T0, T1, T2, T3, f, g, h> Invoke(g sixth, h seventh)
      {
        return new Tuple<T0, T1, T2, T3, f, g, h>(first, second, third, fourth, fifth, sixth, seventh);
      }
    }
    [Serializable]
    internal sealed class MakeTuple8<a, c, d, e, f, g, h, i> : OptimizedClosures.FSharpFunc<a, c, d, e, f, FSharpFunc<g, FSharpFunc<h, FSharpFunc<i, Tuple<a, c, d, e, f, g, h, Tuple<i>>>>>>
    {
      [DebuggerNonUserCode]
      internal MakeTuple8()
      {
      }
      [DebuggerNonUserCode]
      public override FSharpFunc<g, FSharpFunc<h, FSharpFunc<i, Tuple<a, c, d, e, f, g, h, Tuple<i>>>>> Invoke(a first, c second, d third, e fourth, f fifth)
      {
        // Captures the first five values; the returned closure then takes the last three together.
        return new Result.MakeTuple8Rest<a, c, d, e, f, g, h, i>(this, first, second, third, fourth, fifth);
      }
    }
    [Serializable]
    internal sealed class MakeTuple8Rest<T0, T1, T2, T3, f, g, h, i> : OptimizedClosures.FSharpFunc<g, h, i, Tuple<T0, T1, T2, T3, f, g, h, Tuple<i>>>
    {
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public Result.MakeTuple8<T0, T1, T2, T3, f, g, h, i> owner;
      public T0 first;
      public T1 second;
      public T2 third;
      public T3 fourth;
      public f fifth;
      [DebuggerNonUserCode]
      internal MakeTuple8Rest(Result.MakeTuple8<T0, T1, T2, T3, f, g, h, i> owner, T0 first, T1 second, T2 third, T3 fourth, f fifth)
      {
        this.owner = owner;
        this.first = first;
        this.second = second;
        this.third = third;
        this.fourth = fourth;
        this.fifth = fifth;
      }
      public override Tuple<T0, T1, T2, T3, f, g, h, Tuple<i>> Invoke(g sixth, h seventh, i eighth)
      {
        // A .NET Tuple with eight items requires its last element to be a tuple, so the eighth
        // value is wrapped in Tuple<i> as the rest element.
        return new Tuple<T0, T1, T2, T3, f, g, h, Tuple<i>>(first, second, third, fourth, fifth, sixth, seventh, new Tuple<i>(eighth));
      }
    }
    [Serializable]
    [CompilationMapping(SourceConstructFlags.ObjectType)]
    public partial class ResultBuilder
    {
      public FSharpFunc<a, Result<b, e>> TryWith<a, b, e>(FSharpFunc<a, Result<b, e>> f, FSharpFunc<Exception, Result<b, e>> handler)
      {
        // Nothing runs here: f and handler are stored in the returned closure, which is invoked
        // later with an a.
        return new Result.TryWithClosure<a, b, e>(f, handler);
      }
      public FSharpFunc<a, Result<b, e>> TryFinally<a, b, e>(FSharpFunc<a, Result<b, e>> f, FSharpFunc<Unit, Unit> handler)
      {
        // Like TryWith, this only captures f and handler in a closure; no code runs until that
        // closure is invoked.
        return new Result.TryFinallyClosure<a, b, e>(f, handler);
      }
      /// <summary>
      /// Sequences two steps: an Error in c stops f from running, while an Ok passes its unit item
      /// to f.
      /// </summary>
      public Result<a, e> Combine<e, a>(Result<Unit, e> c, FSharpFunc<Unit, Result<a, e>> f)
      {
        Result<Unit, e>.Error error;
        if (c is Result<Unit, e>.Error)
        {
          error = (Result<Unit, e>.Error)c;
          return Result<a, e>.NewError(error.item);
        }
        Result<Unit, e>.Ok ok = (Result<Unit, e>.Ok)c;
        return f.Invoke(ok.item);
      }
      /// <summary>
      /// The core bind: an Error in c is re-typed and returned without calling f, and an Ok has its
      /// item passed to f.
      /// </summary>
      public Result<b, e> Bind<a, e, b>(Result<a, e> c, FSharpFunc<a, Result<b, e>> f)
      {
        Result<a, e>.Error error;
        if (c is Result<a, e>.Error)
        {
          error = (Result<a, e>.Error)c;
          return Result<b, e>.NewError(error.item);
        }
        Result<a, e>.Ok ok = (Result<a, e>.Ok)c;
        return f.Invoke(ok.item);
      }
      /// <summary>
      /// Binds a pair of results by first zipping them into one Result of a tuple and then passing
      /// that tuple to f. The first result is checked before the second, so with (Error e1, Error
      /// e2) the result is Error e1. With (Ok 1, Ok "x"), f receives (1, "x").
      /// </summary>
      public Result<TResult, TError> Bind<T1, TError, T2, TResult>(Tuple<Result<T1, TError>, Result<T2, TError>> c, FSharpFunc<Tuple<T1, T2>, Result<TResult, TError>> f)
      {
        Result<Tuple<T1, T2>, TError> zipped;
        Result<T1, TError> first = c.Item1;
        Result<T2, TError> second = c.Item2;
        Result<FSharpFunc<T2, Tuple<T1, T2>>, TError> pairing;
        // A curried pairing closure: applying it to the first value gives a function that waits
        // for the second value.
        FSharpFunc<T1, FSharpFunc<T2, Tuple<T1, T2>>> makePair = new Result.BindMakeTuple2<T1, T2>();
        Result<T1, TError>.Error firstError;
        Result<T1, TError>.Ok firstOk;
        T1 firstValue;
        Result<FSharpFunc<T2, Tuple<T1, T2>>, TError> pairingResult;
        if (first is Result<T1, TError>.Error)
        {
          firstError = (Result<T1, TError>.Error)first;
          pairingResult = Result<FSharpFunc<T2, Tuple<T1, T2>>, TError>.NewError(firstError.item);
        }
        else
        {
          firstOk = (Result<T1, TError>.Ok)first;
          firstValue = firstOk.item;
          pairingResult = Result<FSharpFunc<T2, Tuple<T1, T2>>, TError>.NewOk(makePair.Invoke(firstValue));
        }
        pairing = pairingResult;
        TError error;
        // If the first result failed, the second is never inspected and its error is dropped.
        if (pairing is Result<FSharpFunc<T2, Tuple<T1, T2>>, TError>.Error)
        {
          error = ((Result<FSharpFunc<T2, Tuple<T1, T2>>, TError>.Error)pairing).item;
          zipped = Result<Tuple<T1, T2>, TError>.NewError(error);
        }
        else
        {
          Result<FSharpFunc<T2, Tuple<T1, T2>>, TError>.Ok pairingOk = (Result<FSharpFunc<T2, Tuple<T1, T2>>, TError>.Ok)pairing;
          if (second is Result<T2, TError>.Error)
          {
            error = ((Result<T2, TError>.Error)second).item;
            zipped = Result<Tuple<T1, T2>, TError>.NewError(error);
          }
          else
          {
            Result<T2, TError>.Ok secondOk = (Result<T2, TError>.Ok)second;
            T2 secondValue = secondOk.item;
            FSharpFunc<T2, Tuple<T1, T2>> pairFunc = pairingOk.item;
            // Both results are Ok, so the pairing function is applied to the second value to
            // complete the tuple.
            zipped = Result<Tuple<T1, T2>, TError>.NewOk(pairFunc.Invoke(secondValue));
          }
        }
        Result<Tuple<T1, T2>, TError> combined = zipped;
        Result<Tuple<T1, T2>, TError>.Error combinedError;
        // Final bind on the zipped result: f runs only when both inputs were Ok.
        if (combined is Result<Tuple<T1, T2>, TError>.Error)
        {
          combinedError = (Result<Tuple<T1, T2>, TError>.Error)combined;
          return Result<TResult, TError>.NewError(combinedError.item);
        }
        Result<Tuple<T1, T2>, TError>.Ok combinedOk = (Result<Tuple<T1, T2>, TError>.Ok)combined;
        return f.Invoke(combinedOk.item);
      }
    }
  }
}
