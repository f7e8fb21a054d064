/*
 * Extension helpers that turn a Result into a plain value or back: GetSuccess unwraps an Ok or
 * throws, and FromTuple builds a Result from a nullable value paired with an error.
 */
using System;
using System.Runtime.CompilerServices;

namespace Elvera.Batteries
{
  using Errors;
  using Microsoft.FSharp.Core;

  [Serializable]
  [CompilationMapping(SourceConstructFlags.ObjectType)]
  public static class ResultEx {
    /// <summary>
    /// For Error, an item that is an Exception is rethrown as it is. Any other item is formatted
    /// with %A into a "Failure: ..." message and thrown as an exception, so this path never
    /// returns.
    /// </summary>
    public static TSuccess GetSuccess<TSuccess, TError>(this Result<TSuccess, TError> result) {
      if (result is Result<TSuccess, TError>.Error) {
        Result<TSuccess, TError>.Error error = (Result<TSuccess, TError>.Error)result;
        TError failure = error.item;
        object failureObject = failure;
        var exceptionFailure = failureObject as Exception;

        if (exceptionFailure != null) {
          throw exceptionFailure;
        }

        var printFormat = new PrintfFormat<
          FSharpFunc<TError, TSuccess>,
          Unit, string, TSuccess, TError>("Failure: %A");
        return PrintfModule
                .PrintFormatToStringThenFail(printFormat)
                .Invoke(failure);
      }
      Result<TSuccess, TError>.Ok ok = (Result<TSuccess, TError>.Ok)result;
      return ok.item;
    }

    /// <summary>
    /// A null Item1 gives Error with Item2; otherwise the result is Ok with the unwrapped value,
    /// and Item2 is ignored.
    /// </summary>
    public static Result<TSuccess,TError> FromTuple<TSuccess,TError>(Tuple<Nullable<TSuccess>,TError> t) where TSuccess : struct {
      return
        t.Item1 == null ? Result<TSuccess,TError>.NewError(t.Item2) :
               Result<TSuccess,TError>.NewOk(t.Item1.Value);
    }
  }
}
