using System;
using Microsoft.FSharp.Core;


namespace Elvera.Batteries.Errors
{
  public static partial class Result
  {
    public partial class ResultBuilder
    {
      /// <summary>
      /// Combines seven already-computed results, so all seven were evaluated before this runs;
      /// only f is skipped on failure.
      /// </summary>
      public FSharpResult<S, L> Bind<K, L, M, N, O, P, Q, R, S>(Tuple<FSharpResult<K, L>, FSharpResult<M, L>, FSharpResult<N, L>, FSharpResult<O, L>, FSharpResult<P, L>, FSharpResult<Q, L>, FSharpResult<R, L>> c, FSharpFunc<Tuple<K, M, N, O, P, Q, R>, FSharpResult<S, L>> f)
      {
        FSharpResult<K, L> first = c.Item1;
        FSharpResult<M, L> second = c.Item2;
        FSharpResult<N, L> third = c.Item3;
        FSharpResult<O, L> fourth = c.Item4;
        FSharpResult<P, L> fifth = c.Item5;
        FSharpResult<Q, L> sixth = c.Item6;
        FSharpResult<R, L> seventh = c.Item7;

        // Check order decides which error is reported: the earliest failing item wins and later
        // errors are dropped.
        if (first.IsError)
          return FSharpResult<S, L>.NewError(first.ErrorValue);
        if (second.IsError)
          return FSharpResult<S, L>.NewError(second.ErrorValue);
        if (third.IsError)
          return FSharpResult<S, L>.NewError(third.ErrorValue);
        if (fourth.IsError)
          return FSharpResult<S, L>.NewError(fourth.ErrorValue);
        if (fifth.IsError)
          return FSharpResult<S, L>.NewError(fifth.ErrorValue);
        if (sixth.IsError)
          return FSharpResult<S, L>.NewError(sixth.ErrorValue);
        if (seventh.IsError)
          return FSharpResult<S, L>.NewError(seventh.ErrorValue);

        Tuple<K, M, N, O, P, Q, R> values = Tuple.Create(first.ResultValue, second.ResultValue, third.ResultValue, fourth.ResultValue, fifth.ResultValue, sixth.ResultValue, seventh.ResultValue);
        // Reached only when all seven succeeded; f's result is returned unchanged.
        return f.Invoke(values);
      }
    }
  }
}
