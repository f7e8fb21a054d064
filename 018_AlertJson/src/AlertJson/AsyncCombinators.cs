/*
 * Builds the async pipelines for two HTTP calls on a DoxClient, fetching turnaround options and
 * creating a job, out of small FSharpFunc objects that the F# async primitives chain together. A
 * starter thunk logs, builds the request async and wraps it in a Request body. That body's Bind
 * passes the HTTP outcome to a ResponseHandler, which maps status codes and parsed JSON to a
 * Result. The handler hands back that Result through one-value async bodies that complete at once
 * via OnSuccess. In both handlers a 5xx status is the only outcome returned as Error; transport
 * exceptions, parse failures, 429 and other codes all become Ok carrying a status case. A separate
 * generic chain, RetryWithDefault, runs a unit-taking Result thunk through AsyncRetry, rewrites
 * any error to one fixed message, and falls back to a default value when the final result is an
 * error.
 */
using Elvera.Api.Data;
using Elvera.Api.DoxApi;
using Elvera.Api.Interfaces;
using Elvera.Auth.Interfaces;
using Elvera.Batteries.Async;
using Elvera.Batteries.Errors;
using Elvera.Http;
using Elvera.Json;
using Elvera.Logging;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;
using System;
using System.Diagnostics;
using System.IO;

namespace AlertJson {
  /// <summary>
  /// Every nested type is a function object: a class deriving from FSharpFunc whose Invoke is the
  /// body and whose captured values are public fields set by the constructor. Those taking
  /// AsyncActivation are async bodies turned into FSharpAsync by AsyncPrimitives.MakeAsync, those
  /// taking Unit are thunks, and the rest are binders that map one result to the next async.
  /// </summary>
  internal static class AsyncCombinators {
    /// <summary>
    /// Adapts DoxClient.turnaroundOptions to a function taking Unit, the shape expected for the
    /// comp argument of RetryWithDefault. The client method is called again on every Invoke.
    /// </summary>
    [Serializable]
    internal sealed class TurnaroundOptionsThunk : FSharpFunc<Unit, FSharpAsync<Result<ProofitTurnaroundOptions, Unit>>> {
      /// <summary>
      /// Client, wordsCount and auth are captured once and reused unchanged by every Invoke.
      /// </summary>
      public DoxClient Client;

      public int wordsCount;

      public AuthDetails auth;

      [DebuggerNonUserCode]
      internal TurnaroundOptionsThunk(DoxClient client, int wordsCount, AuthDetails auth) {
        this.Client = client;
        this.wordsCount = wordsCount;
        this.auth = auth;
      }

      public override FSharpAsync<Result<ProofitTurnaroundOptions, Unit>>
      Invoke(Unit unitVar0) {
        return Client.turnaroundOptions(this.auth, this.wordsCount);
      }
    }

    /// <summary>
    /// Same adaptation for DoxClient.createJob, capturing the job options and auth so the call can
    /// be repeated later with identical inputs.
    /// </summary>
    [Serializable]
    internal sealed class CreateJobThunk : FSharpFunc<Unit, FSharpAsync<Result<ProofitCreateJob, Unit>>> {
      public DoxClient Client;

      public DoxApiCreateJobOptions options;

      public AuthDetails auth;

      [DebuggerNonUserCode]
      internal CreateJobThunk(DoxClient client, DoxApiCreateJobOptions options,
                  AuthDetails auth) {
        this.Client = client;
        this.options = options;
        this.auth = auth;
      }

      public override FSharpAsync<Result<ProofitCreateJob, Unit>>
      Invoke(Unit unitVar0) {
        return Client.createJob(this.auth, this.options);
      }
    }

    /// <summary>
    /// Async body that finishes at once with the stored Result by calling the continuation's
    /// OnSuccess; it does no work and does not wait.
    /// </summary>
    [Serializable]
    internal sealed class ConstantAsync<TValue> :
        FSharpFunc<AsyncActivation<Result<TValue, string>>, AsyncReturn> {
      [
        DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public Result<TValue, string> value;

      [DebuggerNonUserCode]
      internal ConstantAsync(Result<TValue, string> value) { this.value = value; }

      public override AsyncReturn Invoke(AsyncActivation<Result<TValue, string>>
                                             ctxt) {
        return ctxt.OnSuccess(this.value);
      }
    }

    /// <summary>
    /// Behaves exactly like ConstantAsync. ErrorToStringResult uses this one for its Ok branch and
    /// ConstantAsync for its Error branch, so both branches return an async that completes
    /// immediately.
    /// </summary>
    [Serializable]
    internal sealed class ConstantAsyncCopy<TValue> :
        FSharpFunc<AsyncActivation<Result<TValue, string>>, AsyncReturn> {
      [
        DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public Result<TValue, string> value;

      [DebuggerNonUserCode]
      internal ConstantAsyncCopy(Result<TValue, string> value) { this.value = value; }

      public override AsyncReturn Invoke(AsyncActivation<Result<TValue, string>>
                                             ctxt) {
        return ctxt.OnSuccess(this.value);
      }
    }

    /// <summary>
    /// Binder that turns any Result&lt;TValue, TError&gt; into Result&lt;TValue, string&gt;. The
    /// error payload is dropped and replaced by the fixed text "Bad capi session" whatever TError
    /// held, while the Ok payload passes through unchanged. Example: Error(()) from a 5xx response
    /// becomes Error("Bad capi session"), and Ok(x) stays Ok(x).
    /// </summary>
    [Serializable]
    internal sealed class ErrorToStringResult<TValue, TError> :
        FSharpFunc<Result<TValue, TError>, FSharpAsync<Result<TValue, string>>> {
      [DebuggerNonUserCode]
      internal ErrorToStringResult() {}

      public override FSharpAsync<Result<TValue, string>> Invoke(Result<TValue, TError> result) {
        // Anything that is not the Error case is treated as Ok and unwrapped below.
        if (result is Result<TValue, TError>.Error) {
          var errorValue = Result<TValue, string>.NewError("Bad capi session");
          return AsyncPrimitives.MakeAsync(new ConstantAsync<TValue>(errorValue));
        }
        var item = ((Result<TValue, TError>.Ok)result).Item;
        var value = Result<TValue, string>.NewOk(item);
        return AsyncPrimitives.MakeAsync(new ConstantAsyncCopy<TValue>(value));
      }
    }

    /// <summary>
    /// Async body that runs computation, passes its result to binder, and continues with the async
    /// the binder returns; AsyncPrimitives.Bind does the chaining on the activation ctxt.
    /// </summary>
    [Serializable]
    internal sealed class BindResultAsync<TValue, TError> :
        FSharpFunc<AsyncActivation<Result<TValue, string>>, AsyncReturn> {
      [
        DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public FSharpAsync<Result<TValue, TError>> computation;

      [
        DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public FSharpFunc<Result<TValue, TError>,
                FSharpAsync<Result<TValue, string>>> binder;

      [DebuggerNonUserCode]
      internal BindResultAsync(FSharpAsync<Result<TValue, TError>> computation,
                  FSharpFunc<Result<TValue, TError>,
                      FSharpAsync<Result<TValue, string>>> binder) {
        this.computation = computation;
        this.binder = binder;
      }

      public override AsyncReturn Invoke(AsyncActivation<Result<TValue, string>>
                                             ctxt) {
        return AsyncPrimitives.Bind(ctxt, this.computation, this.binder);
      }
    }

    /// <summary>
    /// Thunk that calls comp afresh on each Invoke and pipes the result through
    /// ErrorToStringResult. Because comp is called inside Invoke rather than in the constructor,
    /// wrapping this in Delay means each run of the resulting async starts a new underlying
    /// computation instead of reusing one.
    /// </summary>
    [Serializable]
    internal sealed class DelayedResultAsync<TValue, TError> : FSharpFunc<Unit, FSharpAsync<Result<TValue, string>>> {
      public FSharpFunc<Unit, FSharpAsync<Result<TValue, TError>>> comp;

      [DebuggerNonUserCode]
      internal DelayedResultAsync(FSharpFunc<Unit, FSharpAsync<Result<TValue, TError>>> comp) {
        this.comp = comp;
      }

      public override FSharpAsync<Result<TValue, string>> Invoke(Unit unitVar) {
        // null is the F# unit value passed to comp.
        var async = this.comp.Invoke(null);
        FSharpFunc<Result<TValue, TError>, FSharpAsync<Result<TValue, string>>> binder = new ErrorToStringResult<TValue, TError>();
        return AsyncPrimitives.MakeAsync(new BindResultAsync<TValue, TError>(async, binder));
      }
    }

    /// <summary>
    /// DefaultValueAsync and ValueAsync both complete immediately with a stored value.
    /// ResultOrDefaultAsync picks the first for errors and the second for successes.
    /// </summary>
    [Serializable]
    internal sealed class DefaultValueAsync<TValue> :
        FSharpFunc<AsyncActivation<TValue>, AsyncReturn> {
      public TValue defaultValue;

      [DebuggerNonUserCode]
      internal DefaultValueAsync(TValue defaultValue) { this.defaultValue = defaultValue; }

      public override AsyncReturn Invoke(AsyncActivation<TValue> ctxt) {
        return ctxt.OnSuccess(this.defaultValue);
      }
    }

    [Serializable]
    internal sealed class ValueAsync<TValue> : FSharpFunc<AsyncActivation<TValue>, AsyncReturn> {
      public TValue x;

      [DebuggerNonUserCode]
      internal ValueAsync(TValue x) { this.x = x; }

      public override AsyncReturn Invoke(AsyncActivation<TValue> ctxt) {
        return ctxt.OnSuccess(this.x);
      }
    }

    /// <summary>
    /// Binder that unwraps Result&lt;TValue, string&gt;: Ok(x) yields x and any Error yields
    /// defaultValue. The message is discarded, so the caller cannot tell a real value equal to the
    /// default from a failure. Example: with defaultValue 0, Error("Bad capi session") gives 0 and
    /// Ok(7) gives 7.
    /// </summary>
    [Serializable]
    internal sealed class ResultOrDefaultAsync<TValue> : FSharpFunc<Result<TValue, string>, FSharpAsync<TValue>> {
      public TValue defaultValue;

      [DebuggerNonUserCode]
      internal ResultOrDefaultAsync(TValue defaultValue) { this.defaultValue = defaultValue; }

      public override FSharpAsync<TValue> Invoke(Result<TValue, string> result) {
        if (result is Result<TValue, string>.Error)
          return AsyncPrimitives.MakeAsync(new DefaultValueAsync<TValue>(this.defaultValue));
        var x = ((Result<TValue, string>.Ok)result).Item;
        return AsyncPrimitives.MakeAsync(new ValueAsync<TValue>(x));
      }
    }

    /// <summary>
    /// Async body that binds asyncResult to binder and forms the outer link of RetryWithDefault's
    /// chain. The retried Result is produced first, then ResultOrDefaultAsync turns it into a plain
    /// TValue.
    /// </summary>
    [Serializable]
    internal sealed class BindAsyncResult<TValue> : FSharpFunc<AsyncActivation<TValue>, AsyncReturn> {
      public FSharpAsync<Result<TValue, string>> asyncResult;

      [
        DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public FSharpFunc<Result<TValue, string>, FSharpAsync<TValue>> binder;

      [DebuggerNonUserCode]
      internal BindAsyncResult(FSharpAsync<Result<TValue, string>> asyncResult,
                  FSharpFunc<Result<TValue, string>, FSharpAsync<TValue>> binder) {
        this.asyncResult = asyncResult;
        this.binder = binder;
      }

      public override AsyncReturn Invoke(AsyncActivation<TValue> ctxt) {
        return AsyncPrimitives.Bind(ctxt, this.asyncResult, this.binder);
      }
    }

    /// <summary>
    /// Thunk that yields a plain TValue from a Result-returning computation. On Invoke it wraps
    /// comp in DelayedResultAsync so errors become "Bad capi session", delays that with the default
    /// async builder, and passes it with Some(3) to AsyncRetry.retryResultWithBackoffProgress. It
    /// then binds the first element of the returned tuple through ResultOrDefaultAsync, so a final
    /// Error is replaced by defaultValue.
    /// </summary>
    [Serializable]
    internal sealed class RetryWithDefault<TValue, TError> :
        FSharpFunc<Unit, FSharpAsync<TValue>> {
      public TValue defaultValue;

      public FSharpFunc<Unit, FSharpAsync<Result<TValue, TError>>> comp;

      [DebuggerNonUserCode]
      internal RetryWithDefault(TValue defaultValue,
                  FSharpFunc<Unit, FSharpAsync<Result<TValue, TError>>> comp) {
        this.defaultValue = defaultValue;
        this.comp = comp;
      }

      public override FSharpAsync<TValue> Invoke(Unit unitVar) {
        // Only Item1 of the returned tuple is used; the second element is ignored here. Delay
        // keeps the DelayedResultAsync body from running until the async itself is run.
        var tuple = AsyncRetry.retryResultWithBackoffProgress(FSharpOption<int>.Some(3), ExtraTopLevelOperators.DefaultAsyncBuilder.Delay<Result<TValue, string>>(new DelayedResultAsync<TValue, TError>(this.comp)));
        var item = tuple.Item1;
        FSharpFunc<Result<TValue, string>, FSharpAsync<TValue>> binder = new ResultOrDefaultAsync<TValue>(this.defaultValue);
        return AsyncPrimitives.MakeAsync(new BindAsyncResult<TValue>(item, binder));
      }
    }

    /// <summary>
    /// Created only for 5xx turnaround responses; its value is Error(null), where null is the unit
    /// error payload. The next five classes are the same immediate-completion body, each made by a
    /// different branch of TurnaroundResponseHandler.
    /// </summary>
    [Serializable]
    internal sealed class TurnaroundServerErrorResult : FSharpFunc<AsyncActivation<Result<ProofitTurnaroundOptions, Unit>>, AsyncReturn> {
      [
        DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public Result<ProofitTurnaroundOptions, Unit> value;

      [DebuggerNonUserCode]
      internal TurnaroundServerErrorResult(Result<ProofitTurnaroundOptions, Unit> value) { this.value = value; }

      public override AsyncReturn Invoke(AsyncActivation<Result<ProofitTurnaroundOptions, Unit>> ctxt) { return ctxt.OnSuccess(this.value); }
    }

    /// <summary>
    /// Carries Ok(DoxTooManyAttempts) for a 429 response.
    /// </summary>
    [Serializable]
    internal sealed class TurnaroundTooManyAttemptsResult : FSharpFunc<AsyncActivation<Result<ProofitTurnaroundOptions, Unit>>, AsyncReturn> {
      [
        DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public Result<ProofitTurnaroundOptions, Unit> value;

      [DebuggerNonUserCode]
      internal TurnaroundTooManyAttemptsResult(Result<ProofitTurnaroundOptions, Unit> value) { this.value = value; }

      public override AsyncReturn Invoke(AsyncActivation<Result<ProofitTurnaroundOptions, Unit>> ctxt) { return ctxt.OnSuccess(this.value); }
    }

    /// <summary>
    /// Carries Ok(GenericError) for a status code matched by no other branch.
    /// </summary>
    [Serializable]
    internal sealed class TurnaroundDefaultErrorResult : FSharpFunc<AsyncActivation<Result<ProofitTurnaroundOptions, Unit>>, AsyncReturn> {
      [
        DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public Result<ProofitTurnaroundOptions, Unit> value;

      [DebuggerNonUserCode]
      internal TurnaroundDefaultErrorResult(Result<ProofitTurnaroundOptions, Unit> value) { this.value = value; }

      public override AsyncReturn Invoke(AsyncActivation<Result<ProofitTurnaroundOptions, Unit>> ctxt) { return ctxt.OnSuccess(this.value); }
    }

    /// <summary>
    /// Carries Ok(Success(response)) after a 200 or 201 body has been parsed.
    /// </summary>
    [Serializable]
    internal sealed class TurnaroundSuccessResult : FSharpFunc<AsyncActivation<Result<ProofitTurnaroundOptions, Unit>>, AsyncReturn> {
      [
        DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public Result<ProofitTurnaroundOptions, Unit> value;

      [DebuggerNonUserCode]
      internal TurnaroundSuccessResult(Result<ProofitTurnaroundOptions, Unit> value) { this.value = value; }

      public override AsyncReturn Invoke(AsyncActivation<Result<ProofitTurnaroundOptions, Unit>> ctxt) { return ctxt.OnSuccess(this.value); }
    }

    /// <summary>
    /// Carries Ok(GenericError) when a 200 or 201 body fails to parse.
    /// </summary>
    [Serializable]
    internal sealed class TurnaroundParseErrorResult : FSharpFunc<AsyncActivation<Result<ProofitTurnaroundOptions, Unit>>, AsyncReturn> {
      [
        DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public Result<ProofitTurnaroundOptions, Unit> value;

      [DebuggerNonUserCode]
      internal TurnaroundParseErrorResult(Result<ProofitTurnaroundOptions, Unit> value) { this.value = value; }

      public override AsyncReturn Invoke(AsyncActivation<Result<ProofitTurnaroundOptions, Unit>> ctxt) { return ctxt.OnSuccess(this.value); }
    }

    /// <summary>
    /// Carries Ok(GenericError) when the HTTP call produced an exception.
    /// </summary>
    [Serializable]
    internal sealed class TurnaroundExceptionResult : FSharpFunc<AsyncActivation<Result<ProofitTurnaroundOptions, Unit>>, AsyncReturn> {
      [
        DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public Result<ProofitTurnaroundOptions, Unit> value;

      [DebuggerNonUserCode]
      internal TurnaroundExceptionResult(Result<ProofitTurnaroundOptions, Unit> value) { this.value = value; }

      public override AsyncReturn Invoke(AsyncActivation<Result<ProofitTurnaroundOptions, Unit>> ctxt) { return ctxt.OnSuccess(this.value); }
    }

    /// <summary>
    /// Binder that maps the outcome of the turnaround request to
    /// Result&lt;ProofitTurnaroundOptions, Unit&gt;, logging through the captured client on every
    /// path. 200 and 201 parse the body as TurnaroundOptionsResponse, any 5xx returns Error, and
    /// 429 returns DoxTooManyAttempts. Parse failures, other statuses and transport exceptions all
    /// return GenericError inside Ok. Because only 5xx yields Error, downstream code that separates
    /// Ok from Error, such as ErrorToStringResult, sees every other failure as an Ok value.
    /// </summary>
    [Serializable]
    internal sealed class TurnaroundResponseHandler : FSharpFunc<Result<HttpResp, Exception>, FSharpAsync<Result<ProofitTurnaroundOptions, Unit>>> {
            [DebuggerNonUserCode]
            internal TurnaroundResponseHandler(DoxClient @this)
            {
                this.@this = @this;
            }

      /// <summary>
      /// The DoxClient whose log is written on every branch.
      /// </summary>
      [
        DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public DoxClient @this;

      public override FSharpAsync<Result<ProofitTurnaroundOptions, Unit>> Invoke(Result<HttpResp,
           Exception> response) {
        if (response is Result<HttpResp, Exception>.Ok) {
          var httpResp = ((Result<HttpResp, Exception>.Ok)response).Item;
          // The status code is cast to int so the numeric tests below can run on it.
          switch ((int)httpResp.StatusCode) {
            case 200:
            // Only 200 and 201 count as success. Any other 2xx code, such as 204, falls to the
            // default branch and ends as Ok(GenericError).
            case 201: {
                var str = httpResp.ResponseBody;
                // The parse yields a Result; its Error case, holding a JsonError, goes to the else
                // branch below.
                var result = JsonR.readString(TurnaroundOptionsResponse.jsonReader, str);
                if (result is Result<TurnaroundOptionsResponse, JsonError>.Ok) {
                  var turnaroundOptionsResponse = ((Result<TurnaroundOptionsResponse,
                          JsonError>.Ok)result).Item;
                  this.@this.log.Debug("TurnaroundOptions: OK");
                  // Success wraps the whole parsed response, placed inside Ok.
                  var value = Result<ProofitTurnaroundOptions, Unit>.NewOk(ProofitTurnaroundOptions.NewSuccess(turnaroundOptionsResponse));
                  return AsyncPrimitives.MakeAsync(new TurnaroundSuccessResult(value));
                } else {
                  var jsonError = ((Result<TurnaroundOptionsResponse,
                          JsonError>.Error)result).Item;
                  // The JsonError is formatted with %A and logged at Error level; the response
                  // body itself is not logged.
                  this.@this.log.Error(PrintfModule.PrintFormatToStringThen((PrintfFormat<FSharpFunc<JsonError, string>, Unit, string, string, JsonError>)new PrintfFormat<FSharpFunc<JsonError, string>, Unit, string, string, JsonError>("TurnaroundOptions: can't parse response: %A")).Invoke(jsonError));
                  var value = Result<ProofitTurnaroundOptions, Unit>.NewOk(ProofitTurnaroundOptions.GenericError);
                  return AsyncPrimitives.MakeAsync(new TurnaroundParseErrorResult(value));
                }
              }
            default:
              // Integer division sends every code from 500 to 599 here (e.g. 503 / 100 = 5). Since
              // 429 / 100 = 4, this test and the 429 test never overlap, and their order does not
              // change the outcome.
              if ((int)httpResp.StatusCode / 100 == 5) {
                this.@this.log.Warn(PrintfModule.PrintFormatToStringThen((PrintfFormat<FSharpFunc<int, string>, Unit, string, string, int>)new PrintfFormat<FSharpFunc<int, string>, Unit, string, string, int>("TurnaroundOptions: bad status code: %d")).Invoke((int)httpResp.StatusCode));
                // null is the unit value, giving Error(()); this is the only Error the handler
                // produces.
                var value = Result<ProofitTurnaroundOptions, Unit>.NewError(null);
                return AsyncPrimitives.MakeAsync(new TurnaroundServerErrorResult(value));
              }
              // A 429 is logged at Warn like other bad codes but mapped to its own case.
              if ((int)httpResp.StatusCode == 429) {
                this.@this.log.Warn(PrintfModule.PrintFormatToStringThen((PrintfFormat<FSharpFunc<int, string>, Unit, string, string, int>)new PrintfFormat<FSharpFunc<int, string>, Unit, string, string, int>("TurnaroundOptions: bad status code: %d")).Invoke((int)httpResp.StatusCode));
                var value = Result<ProofitTurnaroundOptions, Unit>.NewOk(ProofitTurnaroundOptions.DoxTooManyAttempts);
                return AsyncPrimitives.MakeAsync(new TurnaroundTooManyAttemptsResult(value));
              }
              this.@this.log.Warn(PrintfModule.PrintFormatToStringThen((PrintfFormat<FSharpFunc<int, string>, Unit, string, string, int>)new PrintfFormat<FSharpFunc<int, string>, Unit, string, string, int>("TurnaroundOptions: bad status code: %d")).Invoke((int)httpResp.StatusCode));
              // Any remaining status, e.g. 404 or 302, ends here as Ok(GenericError).
              var value2 = Result<ProofitTurnaroundOptions, Unit>.NewOk(ProofitTurnaroundOptions.GenericError);
              return AsyncPrimitives.MakeAsync(new TurnaroundDefaultErrorResult(value2));
          }
        } else {
          // On a transport failure the exception is logged with ErrorException and mapped to
          // Ok(GenericError), not Error, so it is reported the same way as an unknown status.
          Exception exn = ((Result<HttpResp, Exception>.Error)response).Item;
          this.@this.log.ErrorException("TurnaroundOptions: Error response", exn);
          var value = Result<ProofitTurnaroundOptions, Unit>.NewOk(ProofitTurnaroundOptions.GenericError);
          return AsyncPrimitives.MakeAsync(new TurnaroundExceptionResult(value));
        }
      }
    }

    /// <summary>
    /// Async body that runs the HTTP request async and hands its Result&lt;HttpResp, Exception&gt;
    /// to TurnaroundResponseHandler through AsyncPrimitives.Bind.
    /// </summary>
    [Serializable]
    internal sealed class TurnaroundRequest : FSharpFunc<AsyncActivation<Result<ProofitTurnaroundOptions, Unit>>, AsyncReturn> {
      [
        DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public FSharpAsync<Result<HttpResp, Exception>> computation;

      [
        DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public FSharpFunc<Result<HttpResp, Exception>,
                FSharpAsync<Result<ProofitTurnaroundOptions, Unit>>> binder;

      [DebuggerNonUserCode]
      internal TurnaroundRequest(FSharpAsync<Result<HttpResp, Exception>> computation,
                   FSharpFunc<Result<HttpResp, Exception>,
                       FSharpAsync<Result<ProofitTurnaroundOptions, Unit>>>
                       binder) {
        this.computation = computation;
        this.binder = binder;
      }

      public override AsyncReturn Invoke(AsyncActivation<Result<ProofitTurnaroundOptions, Unit>> ctxt) { return AsyncPrimitives.Bind(ctxt, this.computation, this.binder); }
    }

    /// <summary>
    /// Thunk that starts the turnaround options call for one auth session and word count. On Invoke
    /// it logs, builds the POST from the captured values, and returns it bound to
    /// TurnaroundResponseHandler through TurnaroundRequest. The request async is not run here;
    /// invoking the thunk again builds a new one.
    /// </summary>
    [Serializable]
    internal sealed class TurnaroundOptionsStarter : FSharpFunc<Unit,
                         FSharpAsync<Result<ProofitTurnaroundOptions, Unit>>> {
            [DebuggerNonUserCode]
            internal TurnaroundOptionsStarter(DoxClient @this, AuthDetails auth, int wordsCount)
            {
                this.@this = @this;
                this.auth = auth;
                this.wordsCount = wordsCount;
            }

      [
        DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public DoxClient @this;

      public AuthDetails auth;

      public int wordsCount;

      public override FSharpAsync<Result<ProofitTurnaroundOptions, Unit>>
      Invoke(Unit unitVar) {
        // Local copy of the captured client, given to the handler so it logs through the same
        // client.
        DoxClient @this = this.@this;
        this.@this.log.Debug("Getting proofit turnaroundOptions...");
        // The word count is sent as the only name/value pair "words", formatted with int.ToString.
        // The CSRF token goes into a header via WithCsrfHeader and, with the auth and TDI tokens,
        // into the cookies built by AuthDetails.converToCookies.
        var item = IHttpClientEx.PostFormWithQueryAndCookies(IHttpClientEx.WithCsrfHeader(this.@this.http, this.auth.CsrfToken), this.@this.config._turnaroundOptionsUrl, FSharpList<Tuple<string, string>>.Cons(new Tuple<string, string>("words", this.wordsCount.ToString()), FSharpList<Tuple<string, string>>.Empty), AuthDetails.converToCookies(this.auth.AuthToken, this.auth.CsrfToken, this.auth.TDIToken), FSharpList<Tuple<string, string>>.Empty);
        var part = new TurnaroundResponseHandler(@this);
        return AsyncPrimitives.MakeAsync(new TurnaroundRequest(item, part));
      }
    }

    /// <summary>
    /// Carries Ok(DoxTooManyAttempts) for a 429 create-job response.
    /// </summary>
    [Serializable]
    internal sealed class CreateJobTooManyAttemptsResult : FSharpFunc<AsyncActivation<Result<ProofitCreateJob, Unit>>, AsyncReturn> {
      [
        DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public Result<ProofitCreateJob, Unit> value;

      [DebuggerNonUserCode]
      internal CreateJobTooManyAttemptsResult(Result<ProofitCreateJob, Unit> value) { this.value = value; }

      public override AsyncReturn Invoke(AsyncActivation<Result<ProofitCreateJob, Unit>> ctxt) { return ctxt.OnSuccess(this.value); }
    }

    /// <summary>
    /// Carries Error(null) for a 5xx response, the only Error that CreateJobResponseHandler
    /// produces.
    /// </summary>
    [Serializable]
    internal sealed class CreateJobServerErrorResult : FSharpFunc<AsyncActivation<Result<ProofitCreateJob, Unit>>, AsyncReturn> {
      [
        DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public Result<ProofitCreateJob, Unit> value;

      [DebuggerNonUserCode]
      internal CreateJobServerErrorResult(Result<ProofitCreateJob, Unit> value) { this.value = value; }

      public override AsyncReturn Invoke(AsyncActivation<Result<ProofitCreateJob, Unit>> ctxt) { return ctxt.OnSuccess(this.value); }
    }

    /// <summary>
    /// Carries Ok(GenericError) for a status code matched by no other branch.
    /// </summary>
    [Serializable]
    internal sealed class CreateJobDefaultErrorResult : FSharpFunc<AsyncActivation<Result<ProofitCreateJob, Unit>>, AsyncReturn> {
      [
        DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public Result<ProofitCreateJob, Unit> value;

      [DebuggerNonUserCode]
      internal CreateJobDefaultErrorResult(Result<ProofitCreateJob, Unit> value) { this.value = value; }

      public override AsyncReturn Invoke(AsyncActivation<Result<ProofitCreateJob, Unit>> ctxt) { return ctxt.OnSuccess(this.value); }
    }

    /// <summary>
    /// Carries Ok(FileIsTooLarge) for a 413 response.
    /// </summary>
    [Serializable]
    internal sealed class CreateJobFileTooLargeResult : FSharpFunc<AsyncActivation<Result<ProofitCreateJob, Unit>>, AsyncReturn> {
      [
        DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public Result<ProofitCreateJob, Unit> value;

      [DebuggerNonUserCode]
      internal CreateJobFileTooLargeResult(Result<ProofitCreateJob, Unit> value) { this.value = value; }

      public override AsyncReturn Invoke(AsyncActivation<Result<ProofitCreateJob, Unit>> ctxt) { return ctxt.OnSuccess(this.value); }
    }

    /// <summary>
    /// Used by JobStatusDelay to deliver the parsed job status as Ok.
    /// </summary>
    [Serializable]
    internal sealed class CreateJobSuccessResult : FSharpFunc<AsyncActivation<Result<ProofitCreateJob, Unit>>, AsyncReturn> {
      [
        DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public Result<ProofitCreateJob, Unit> value;

      [DebuggerNonUserCode]
      internal CreateJobSuccessResult(Result<ProofitCreateJob, Unit> value) { this.value = value; }

      public override AsyncReturn Invoke(AsyncActivation<Result<ProofitCreateJob, Unit>> ctxt) { return ctxt.OnSuccess(this.value); }
    }

    /// <summary>
    /// Thunk that, when run, yields Ok(status) for the parsed job status through
    /// CreateJobSuccessResult, whatever case the status holds, ProofitError included.
    /// </summary>
    [Serializable]
    internal sealed class JobStatusDelay : FSharpFunc<Unit, FSharpAsync<Result<ProofitCreateJob, Unit>>> {
      public ProofitCreateJob status;

      [DebuggerNonUserCode]
      internal JobStatusDelay(ProofitCreateJob status) { this.status = status; }

      public override FSharpAsync<Result<ProofitCreateJob, Unit>> Invoke(Unit unitVar) { var value = Result<ProofitCreateJob, Unit>.NewOk(this.status); return AsyncPrimitives.MakeAsync(new CreateJobSuccessResult(value)); }
    }

    /// <summary>
    /// Ignores its unit argument and returns the already built computation2, so JobStatusBind can
    /// continue with it after computation1.
    /// </summary>
    [Serializable]
    internal sealed class JobStatusComputation : FSharpFunc<Unit, FSharpAsync<Result<ProofitCreateJob, Unit>>> {
      [
        DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public FSharpAsync<Result<ProofitCreateJob, Unit>> computation2;

      [DebuggerNonUserCode]
      internal JobStatusComputation(FSharpAsync<Result<ProofitCreateJob, Unit>> computation2) { this.computation2 = computation2; }

      public override FSharpAsync<Result<ProofitCreateJob, Unit>> Invoke(Unit unitVar0) { return this.computation2; }
    }

    /// <summary>
    /// Runs computation1, always the builder's Zero here, then continues with the async from part2.
    /// The overall result is therefore whatever JobStatusDelay yields.
    /// </summary>
    [Serializable]
    internal sealed class JobStatusBind : FSharpFunc<AsyncActivation<Result<ProofitCreateJob, Unit>>, AsyncReturn> {
      [
        DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public FSharpAsync<Unit> computation1;

      [
        DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public FSharpFunc<Unit, FSharpAsync<Result<ProofitCreateJob, Unit>>> part2;

      [DebuggerNonUserCode]
      internal JobStatusBind(FSharpAsync<Unit> computation1,
                  FSharpFunc<Unit, FSharpAsync<Result<ProofitCreateJob, Unit>>>
                      part2) {
        this.computation1 = computation1;
        this.part2 = part2;
      }

      public override AsyncReturn Invoke(AsyncActivation<Result<ProofitCreateJob, Unit>> ctxt) { return AsyncPrimitives.Bind(ctxt, this.computation1, this.part2); }
    }

    /// <summary>
    /// Carries Ok(GenericError) when a 200 or 201 body cannot be parsed as ProofitCreateJob.
    /// </summary>
    [Serializable]
    internal sealed class CreateJobGenericErrorResult : FSharpFunc<AsyncActivation<Result<ProofitCreateJob, Unit>>, AsyncReturn> {
      [
        DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public Result<ProofitCreateJob, Unit> value;

      [DebuggerNonUserCode]
      internal CreateJobGenericErrorResult(Result<ProofitCreateJob, Unit> value) { this.value = value; }

      public override AsyncReturn Invoke(AsyncActivation<Result<ProofitCreateJob, Unit>> ctxt) { return ctxt.OnSuccess(this.value); }
    }

    /// <summary>
    /// Carries Ok(GenericError) when the HTTP call produced an exception.
    /// </summary>
    [Serializable]
    internal sealed class CreateJobExceptionResult : FSharpFunc<AsyncActivation<Result<ProofitCreateJob, Unit>>, AsyncReturn> {
      [
        DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public Result<ProofitCreateJob, Unit> value;

      [DebuggerNonUserCode]
      internal CreateJobExceptionResult(Result<ProofitCreateJob, Unit> value) { this.value = value; }

      public override AsyncReturn Invoke(AsyncActivation<Result<ProofitCreateJob, Unit>> ctxt) { return ctxt.OnSuccess(this.value); }
    }

    /// <summary>
    /// Binder for the create-job response, built like TurnaroundResponseHandler but with its own
    /// codes. 200 and 201 parse the body as ProofitCreateJob, 413 gives FileIsTooLarge, 429 gives
    /// DoxTooManyAttempts, and any 5xx gives Error. Other statuses, parse failures and exceptions
    /// give GenericError. A parsed body is returned as Ok with whatever case it holds, so a
    /// ProofitError reaches the caller as Ok after a warning.
    /// </summary>
    [Serializable]
    internal sealed class CreateJobResponseHandler : FSharpFunc<Result<HttpResp, Exception>, FSharpAsync<Result<ProofitCreateJob, Unit>>> {
            [DebuggerNonUserCode]
            internal CreateJobResponseHandler(DoxClient @this)
            {
                this.@this = @this;
            }

      [
        DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public DoxClient @this;

      public override FSharpAsync<Result<ProofitCreateJob, Unit>> Invoke(Result<HttpResp,
           Exception> response) {
        if (response is Result<HttpResp, Exception>.Ok) {
          var httpResp = ((Result<HttpResp, Exception>.Ok)response).Item;
          switch ((int)httpResp.StatusCode) {
            case 200:
            case 201: {
                var responseBody = httpResp.ResponseBody;
                var str = responseBody;
                var result = JsonR.readString(ProofitCreateJob.jsonReader, str);
                if (result is Result<ProofitCreateJob, JsonError>.Ok) {
                  ProofitCreateJob proofitCreateJob2 = ((Result<ProofitCreateJob, JsonError>.Ok)result).Item;
                  // The parsed value is logged with %A before its case is checked, so a
                  // ProofitError is first logged at Debug under "OK" and then warned about below.
                  this.@this.log.Debug(PrintfModule.PrintFormatToStringThen((PrintfFormat<FSharpFunc<ProofitCreateJob, string>, Unit, string, string, ProofitCreateJob>)new PrintfFormat<FSharpFunc<ProofitCreateJob, string>, Unit, string, string, ProofitCreateJob>("CreateJob: OK; status = %A")).Invoke(proofitCreateJob2));
                  FSharpAsync<Unit> unit;
                  // A ProofitError carries a string, logged at Warn as an unknown status; the
                  // responseBody local is reused to hold it and not read again. Both branches set
                  // unit to the builder's Zero, so this check changes only the logging, never the
                  // returned value.
                  if (proofitCreateJob2.IsProofitError) {
                    ProofitCreateJob.ProofitError error = (ProofitCreateJob.ProofitError)proofitCreateJob2;
                    responseBody = error.item;
                    this.@this.log.Warn(PrintfModule.PrintFormatToStringThen((PrintfFormat<FSharpFunc<string, string>, Unit, string, string, string>)new PrintfFormat<FSharpFunc<string, string>, Unit, string, string, string>("Unknown status: %s")).Invoke(responseBody));
                    unit = ExtraTopLevelOperators.DefaultAsyncBuilder.Zero();
                  } else unit = ExtraTopLevelOperators.DefaultAsyncBuilder.Zero();
                  // The steps below sequence the no-op computation with a delayed
                  // Ok(proofitCreateJob2), so every successfully parsed body yields Ok(status).
                  FSharpAsync<Unit> computation = unit;
                  FSharpAsync<Result<ProofitCreateJob, Unit>> computation2 = ExtraTopLevelOperators.DefaultAsyncBuilder.Delay(new JobStatusDelay(proofitCreateJob2));
                  FSharpFunc<Unit, FSharpAsync<Result<ProofitCreateJob, Unit>>> part = new JobStatusComputation(computation2);
                  return AsyncPrimitives.MakeAsync(new JobStatusBind(computation, part));
                } else {
                  var jsonError = ((Result<ProofitCreateJob, JsonError>.Error)result).Item;
                  this.@this.log.Error(PrintfModule.PrintFormatToStringThen((PrintfFormat<FSharpFunc<JsonError, string>, Unit, string, string, JsonError>)new PrintfFormat<FSharpFunc<JsonError, string>, Unit, string, string, JsonError>("CreateJob: can't parse response: %A")).Invoke(jsonError));
                  var value = Result<ProofitCreateJob, Unit>.NewOk(ProofitCreateJob.GenericError);
                  return AsyncPrimitives.MakeAsync(new CreateJobGenericErrorResult(value));
                }
              }
            default: {
                switch ((int)httpResp.StatusCode) {
                  // 413 is matched first; since 413 / 100 = 4, neither the 429 test nor the 5xx
                  // test would catch it.
                  case 413: {
                      this.@this.log.Warn(PrintfModule.PrintFormatToStringThen((PrintfFormat<FSharpFunc<int, string>, Unit, string, string, int>)new PrintfFormat<FSharpFunc<int, string>, Unit, string, string, int>("CreateJob: bad status code: %d")).Invoke((int)httpResp.StatusCode));
                      var value = Result<ProofitCreateJob, Unit>.NewOk(ProofitCreateJob.FileIsTooLarge);
                      return AsyncPrimitives.MakeAsync(new CreateJobFileTooLargeResult(value));
                    }
                  default:
                    // 429 / 100 = 4, so testing 429 before the 5xx check does not change which
                    // codes reach each branch.
                    if ((int)httpResp.StatusCode == 429) {
                      this.@this.log.Warn(PrintfModule.PrintFormatToStringThen((PrintfFormat<FSharpFunc<int, string>, Unit, string, string, int>)new PrintfFormat<FSharpFunc<int, string>, Unit, string, string, int>("CreateJob: bad status code: %d")).Invoke((int)httpResp.StatusCode));
                      var value = Result<ProofitCreateJob, Unit>.NewOk(ProofitCreateJob.DoxTooManyAttempts);
                      return AsyncPrimitives.MakeAsync(new CreateJobTooManyAttemptsResult(value));
                    }
                    // Any code from 500 to 599, e.g. 502 / 100 = 5, becomes Error(()) here; null
                    // is the unit value.
                    if ((int)httpResp.StatusCode / 100 == 5) {
                      this.@this.log.Warn(PrintfModule.PrintFormatToStringThen((PrintfFormat<FSharpFunc<int, string>, Unit, string, string, int>)new PrintfFormat<FSharpFunc<int, string>, Unit, string, string, int>("CreateJob: bad status code: %d")).Invoke((int)httpResp.StatusCode));
                      var value = Result<ProofitCreateJob, Unit>.NewError(null);
                      return AsyncPrimitives.MakeAsync(new CreateJobServerErrorResult(value));
                    }
                    this.@this.log.Warn(PrintfModule.PrintFormatToStringThen((PrintfFormat<FSharpFunc<int, string>, Unit, string, string, int>)new PrintfFormat<FSharpFunc<int, string>, Unit, string, string, int>("CreateJob: bad status code: %d")).Invoke((int)httpResp.StatusCode));
                    // Remaining statuses, including 2xx codes other than 200 and 201 and 4xx codes
                    // other than 413 and 429, end as Ok(GenericError).
                    var value2 = Result<ProofitCreateJob, Unit>.NewOk(ProofitCreateJob.GenericError);
                    return AsyncPrimitives.MakeAsync(new CreateJobDefaultErrorResult(value2));
                }
              }
          }
        } else {
          // On a transport failure the exception is logged and reported as Ok(GenericError), not
          // Error.
          Exception exn = ((Result<HttpResp, Exception>.Error)response).Item;
          this.@this.log.ErrorException("CreateJob: Error response", exn);
          var value3 = Result<ProofitCreateJob, Unit>.NewOk(ProofitCreateJob.GenericError);
          return AsyncPrimitives.MakeAsync(new CreateJobExceptionResult(value3));
        }
      }
    }

    /// <summary>
    /// Async body that runs the multipart upload async and hands its Result&lt;HttpResp,
    /// Exception&gt; to CreateJobResponseHandler through AsyncPrimitives.Bind.
    /// </summary>
    [Serializable]
    internal sealed class CreateJobRequest : FSharpFunc<AsyncActivation<Result<ProofitCreateJob, Unit>>, AsyncReturn> {
      [
        DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public FSharpAsync<Result<HttpResp, Exception>> computation;

      [
        DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public FSharpFunc<Result<HttpResp, Exception>,
                FSharpAsync<Result<ProofitCreateJob, Unit>>> binder;

      [DebuggerNonUserCode]
      internal CreateJobRequest(FSharpAsync<Result<HttpResp, Exception>> computation,
                  FSharpFunc<Result<HttpResp, Exception>,
                      FSharpAsync<Result<ProofitCreateJob, Unit>>> binder) {
        this.computation = computation;
        this.binder = binder;
      }

      public override AsyncReturn Invoke(AsyncActivation<Result<ProofitCreateJob, Unit>> ctxt) { return AsyncPrimitives.Bind(ctxt, this.computation, this.binder); }
    }

    /// <summary>
    /// Thunk that starts a job creation. On Invoke it logs and assembles a multipart POST from the
    /// captured options: clarity in one list; word count, price offer id, turnaround and serialized
    /// user inputs in another; the source file under "source_file". It adds the CSRF header and
    /// auth cookies, applies the client's createJobTimeout, and binds the request to
    /// CreateJobResponseHandler.
    /// </summary>
    [Serializable]
    internal sealed class CreateJobStarter : FSharpFunc<Unit, FSharpAsync<Result<ProofitCreateJob, Unit>>> {
            [DebuggerNonUserCode]
            internal CreateJobStarter(DoxClient @this, AuthDetails auth, DoxApiCreateJobOptions options)
            {
                this.@this = @this;
                this.auth = auth;
                this.options = options;
            }

      [
        DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public DoxClient @this;

      public AuthDetails auth;

      public DoxApiCreateJobOptions options;

      public override FSharpAsync<Result<ProofitCreateJob, Unit>> Invoke(Unit unitVar) {
        DoxClient @this = this.@this;
        this.@this.log.Debug("Creating proofit job...");
        // The first list holds only the "clarity" pair, made with the option's ToString.
        var list = FSharpList<Tuple<string, string>>.Cons(new Tuple<string, string>("clarity", this.options._clarity.ToString()), FSharpList<Tuple<string, string>>.Empty);
        // This local options is the list of pairs; the captured job options are still reached as
        // this.options, as in the call below. The pairs come in the order words_file,
        // priceOfferId, turnaround_file, userInputs_file. userInputs is converted to a JsonValue
        // and serialized to text, and turnaround uses its asString form.
        var options = FSharpList<Tuple<string, string>>.Cons(new Tuple<string, string>("words_file", this.options._wordsCount.ToString()), FSharpList<Tuple<string, string>>.Cons(new Tuple<string, string>("priceOfferId", this.options._priceOfferId), FSharpList<Tuple<string, string>>.Cons(new Tuple<string, string>("turnaround_file", this.options._turnaround.asString()), FSharpList<Tuple<string, string>>.Cons(new Tuple<string, string>("userInputs_file", JsonValue.serialize(this.options._userInputs.toJsonValue())), FSharpList<Tuple<string, string>>.Empty))));
        // Cookies come from the same three auth tokens as the turnaround call. The source file is
        // passed as a FileInfo and is not opened in this method.
        var item = IHttpClientEx.PostMultipartForm(IHttpClientEx.WithCsrfHeader(this.@this.http, this.auth.CsrfToken), this.@this.config._createJobUrl, AuthDetails.converToCookies(this.auth.AuthToken, this.auth.CsrfToken, this.auth.TDIToken), list, options, new Tuple<string, FileInfo>("source_file", this.options._sourceFile), this.@this.createJobTimeout);
        // The handler gets the local copy of the captured client so its logging goes to the same
        // log.
        var part = new CreateJobResponseHandler(@this);
        return AsyncPrimitives.MakeAsync(new CreateJobRequest(item, part));
      }
    }
  }
}
