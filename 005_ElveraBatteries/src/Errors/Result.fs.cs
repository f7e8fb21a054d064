/*
 * Merges seven results that share error type L into a single result. It checks them in tuple order
 * and returns the first error it finds, re-wrapped under the output type. Only when all seven are
 * Ok does it pass their values, as one tuple, to the continuation f.
 */
using System;
using Microsoft.FSharp.Core;


namespace Elvera.Batteries.Errors
{
  public static partial class Result
  {
    public partial class ResultBuilder
    {
      public Result<S, L> Bind<K, L, M, N, O, P, Q, R, S>(Tuple<Result<K, L>, Result<M, L>, Result<N, L>, Result<O, L>, Result<P, L>, Result<Q, L>, Result<R, L>> c, FSharpFunc<Tuple<K, M, N, O, P, Q, R>, Result<S, L>> f)
      {
        Result<K, L> first = c.Item1;
        Result<M, L> second = c.Item2;
        Result<N, L> third = c.Item3;
        Result<O, L> fourth = c.Item4;
        Result<P, L> fifth = c.Item5;
        Result<Q, L> sixth = c.Item6;
        Result<R, L> seventh = c.Item7;

        // Order decides which error wins: if the first and third both fail, the first one's error
        // is returned and the later results are never inspected.
        if (first.IsError)
          return Result<S, L>.NewError(((Result<K, L>.Error)first).Item);
        if (second.IsError)
          return Result<S, L>.NewError(((Result<M, L>.Error)second).Item);
        if (third.IsError)
          return Result<S, L>.NewError(((Result<N, L>.Error)third).Item);
        if (fourth.IsError)
          return Result<S, L>.NewError(((Result<O, L>.Error)fourth).Item);
        if (fifth.IsError)
          return Result<S, L>.NewError(((Result<P, L>.Error)fifth).Item);
        if (sixth.IsError)
          return Result<S, L>.NewError(((Result<Q, L>.Error)sixth).Item);
        if (seventh.IsError)
          return Result<S, L>.NewError(((Result<R, L>.Error)seventh).Item);

        // These Ok casts cannot fail because every error case has already returned, so f only ever
        // sees a complete set of values.
        Tuple<K, M, N, O, P, Q, R> values = Tuple.Create(((Result<K, L>.Ok)first).Item, ((Result<M, L>.Ok)second).Item, ((Result<N, L>.Ok)third).Item, ((Result<O, L>.Ok)fourth).Item, ((Result<P, L>.Ok)fifth).Item, ((Result<Q, L>.Ok)sixth).Item, ((Result<R, L>.Ok)seventh).Item);
        return f.Invoke(values);
      }
    }
  }
}
