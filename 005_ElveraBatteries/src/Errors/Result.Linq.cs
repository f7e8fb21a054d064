using System;

namespace Elvera.Batteries.Errors
{
  public abstract partial class Result<TSuccess, TError>
  {
    /// <summary>
    /// Maps an Ok payload through f; an Error passes through with its payload.
    /// </summary>
    public Result<TNew, TError> Map<TNew>(Func<TSuccess, TNew> f)
    {
      Error error = this as Error;
      if (error != null)
        return Result<TNew, TError>.NewError(error.item);
      return Result<TNew, TError>.NewOk(f(((Ok)this).item));
    }

    /// <summary>
    /// Joins this result with other through selector. This result's error wins over other's.
    /// </summary>
    public Result<TResult, TError> SelectMany<TOther, TResult>(Result<TOther, TError> other, Func<TSuccess, TOther, TResult> selector)
    {
      Error error = this as Error;
      if (error != null)
        return Result<TResult, TError>.NewError(error.item);
      Result<TOther, TError>.Error otherError = other as Result<TOther, TError>.Error;
      if (otherError != null)
        return Result<TResult, TError>.NewError(otherError.item);
      return Result<TResult, TError>.NewOk(selector(((Ok)this).item, ((Result<TOther, TError>.Ok)other).item));
    }
  }
}
