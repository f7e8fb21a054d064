/*
 * Builds an asynchronous GET against a subscription endpoint and turns the response into an
 * optional parsed value. FetchSubscriptionFunc sends the request with a CSRF header and auth
 * cookies, and AsyncBinder hands its result to ResponseHandler. ResponseHandler takes the body
 * through TryGetOk200, parses it with the JSON reader via JsonStringReader and JsonErrorMapper,
 * and logs any failure as a warning or a success as a trace. It then collapses the outcome into
 * Some value or None, which OptionAsyncReturner yields as an already-computed async. The client
 * passed as @this supplies both the HTTP client and the log.
 */
using System.Diagnostics;
using Elvera.Auth.Interfaces;
using Elvera.Http;
using System;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;
using Unit = Microsoft.FSharp.Core.Unit;
namespace AlertJson
{
  internal static partial class SubscriptionHelpers
  {
    /// <summary>
    /// Warns on the client's log and hands back the same exception, so a caller can log and rebuild
    /// an Error value in one expression.
    /// </summary>
    internal static global::System.Exception LogSubscriptionException(global::Elvera.Api.SubscriptionApi.SubscriptionClient @this, global::System.Exception ex)
    {
      global::Elvera.Api.SubscriptionApi.SubscriptionClient client = @this;
      client.log.WarnException("Subscriptions Http or parsing error", ex);
      return ex
      ;
    }

    /// <summary>
    /// F# closure that turns a Result whose failure is a JsonError into one whose failure is an
    /// Exception; Ok values pass through with the same item.
    /// </summary>
    [Serializable]
    internal sealed class JsonErrorMapper<T> : FSharpFunc<Elvera.Batteries.Errors.Result<T, Elvera.Json.JsonError>, Elvera.Batteries.Errors.Result<T, global::System.Exception>>
    {
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      public FSharpFunc<Elvera.Json.JsonError, global::System.Exception> MapError;

      [global::System.Diagnostics.DebuggerNonUserCode]
      internal JsonErrorMapper(FSharpFunc<Elvera.Json.JsonError, global::System.Exception> mapError)
      {
        this.MapError = mapError;
      }
      public override Elvera.Batteries.Errors.Result<T, global::System.Exception> Invoke(Elvera.Batteries.Errors.Result<T, Elvera.Json.JsonError> result)
      {
        Elvera.Batteries.Errors.Result<T, Elvera.Json.JsonError>.Error error;
        Elvera.Json.JsonError jsonError;
        // Only the Error case is tested; anything else is cast to Ok below, so the Result is
        // expected to be one of those two cases.
        if ((result as Elvera.Batteries.Errors.Result<T, Elvera.Json.JsonError>.Error) != null)
        {
          error = (Elvera.Batteries.Errors.Result<T, Elvera.Json.JsonError>.Error)result;
          jsonError = error.Item;
          return Elvera.Batteries.Errors.Result<T, global::System.Exception>.NewError(MapError.Invoke(jsonError));
        }
        else
        {
          Elvera.Batteries.Errors.Result<T, Elvera.Json.JsonError>.Ok ok = (Elvera.Batteries.Errors.Result<T, Elvera.Json.JsonError>.Ok)result;
          return Elvera.Batteries.Errors.Result<T, global::System.Exception>.NewOk(ok.Item);
        }
      }
    }
    /// <summary>
    /// Closure that parses a string with jsonReader and passes the result to func2, so a parse
    /// failure comes back as an Exception error instead of a JsonError.
    /// </summary>
    [Serializable]
    internal sealed class JsonStringReader<T> : FSharpFunc<string, Elvera.Batteries.Errors.Result<T, global::System.Exception>>
    {
      public Elvera.Json.JsonReader<T> jsonReader;

      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      public FSharpFunc<Elvera.Batteries.Errors.Result<T, Elvera.Json.JsonError>, Elvera.Batteries.Errors.Result<T, global::System.Exception>> func2;

      [global::System.Diagnostics.DebuggerNonUserCode]
      internal JsonStringReader(Elvera.Json.JsonReader<T> jsonReader, FSharpFunc<Elvera.Batteries.Errors.Result<T, Elvera.Json.JsonError>, Elvera.Batteries.Errors.Result<T, global::System.Exception>> func2)
      {
        this.jsonReader = jsonReader;
        this.func2 = func2;
      }

      public override Elvera.Batteries.Errors.Result<T, global::System.Exception> Invoke(string x)
      {
        // readString runs first; func2 (a JsonErrorMapper when built by ResponseHandler) only
        // reshapes the error side.
        return func2.Invoke(Elvera.Json.JsonR.readString(jsonReader, x));
      }
    }
    /// <summary>
    /// Stateless closure that adapts TryGetOk200 to an F# function, so it can be passed to the
    /// Result bind operator.
    /// </summary>
    [Serializable]
    internal sealed class OkResponseMapper : FSharpFunc<Elvera.Http.HttpResp, Elvera.Batteries.Errors.Result<string, global::System.Exception>>
    {
      [global::System.Diagnostics.DebuggerNonUserCode]
      internal OkResponseMapper()
      {
      }

      public override Elvera.Batteries.Errors.Result<string, global::System.Exception> Invoke(Elvera.Http.HttpResp x)
      {
        return Elvera.Http.IHttpClientEx.TryGetOk200(x);
      }
    }
    /// <summary>
    /// Async body that completes at once with a fixed option, used to lift a value that is already
    /// computed into FSharpAsync.
    /// </summary>
    [Serializable]
    internal sealed class OptionAsyncReturner<T> : FSharpFunc<AsyncActivation<FSharpOption<T>>, AsyncReturn>
    {
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      public FSharpOption<T> value;

      [global::System.Diagnostics.DebuggerNonUserCode]
      internal OptionAsyncReturner(FSharpOption<T> value)
      {
        this.value = value;
      }
      public override AsyncReturn Invoke(AsyncActivation<FSharpOption<T>> ctxt)
      {
        // Nothing is awaited; the continuation is called synchronously with the stored value.
        return ctxt.OnSuccess(value);
      }
    }
    [Serializable]
    internal sealed partial class ResponseHandler<T> : FSharpFunc<Elvera.Batteries.Errors.Result<Elvera.Http.HttpResp, global::System.Exception>, FSharpAsync<FSharpOption<T>>>
    {
            /// <summary>
            /// Captures the client, whose log receives the warning or trace, and the reader used to
            /// parse the response body.
            /// </summary>
            [DebuggerNonUserCode]
            internal ResponseHandler(Elvera.Api.SubscriptionApi.SubscriptionClient @this, Elvera.Json.JsonReader<T> jsonReader)
            {
                this.@this = @this;
                this.jsonReader = jsonReader;
            }

      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      public Elvera.Api.SubscriptionApi.SubscriptionClient @this;
      public Elvera.Json.JsonReader<T> jsonReader;
      /// <summary>
      /// Continuation run once the HTTP request has finished; it never produces a failed async,
      /// since every failure is logged and turned into None.
      /// </summary>
      public override FSharpAsync<FSharpOption<T>> Invoke(Elvera.Batteries.Errors.Result<Elvera.Http.HttpResp, global::System.Exception> response)
      {
        FSharpFunc<string, Elvera.Batteries.Errors.Result<T, global::System.Exception>> parseBody;
        FSharpFunc<Elvera.Batteries.Errors.Result<T, Elvera.Json.JsonError>, Elvera.Batteries.Errors.Result<T, global::System.Exception>> mapJsonError;
        // Pipeline for the body: string goes to readString, then JsonError.toException converts
        // any JsonError into an Exception.
        FSharpFunc<Elvera.Json.JsonError, global::System.Exception> toException = Elvera.Json.JsonError.toException;
        mapJsonError = new JsonErrorMapper<T>(toException);
        parseBody = new JsonStringReader<T>(jsonReader, mapJsonError);
        FSharpOption<T> option;
        Elvera.Batteries.Errors.Result<T, global::System.Exception> finalResult, checkedResult, parsed;
        Elvera.Batteries.Errors.Result<string, global::System.Exception> body;
        FSharpFunc<Elvera.Http.HttpResp, Elvera.Batteries.Errors.Result<string, global::System.Exception>> getOkBody = new OkResponseMapper();
        // The bind operator calls getOkBody only when response is Ok; a transport Error passes
        // straight through as body.
        body = Elvera.Batteries.Errors.Result<Elvera.Http.HttpResp, global::System.Exception>.op_GreaterGreaterEquals(response, getOkBody);
        // Parsing runs only when a body was obtained, so transport, status and parse failures all
        // arrive here as a single Exception error.
        parsed = Elvera.Batteries.Errors.Result<string, global::System.Exception>.op_GreaterGreaterEquals(body, parseBody);
        Elvera.Batteries.Errors.Result<T, global::System.Exception>.Error error;
        global::System.Exception exception;
        Elvera.Batteries.Errors.Result<T, global::System.Exception>.Ok ok;
        Elvera.Batteries.Errors.Result<T, global::System.Exception> logged;
        // Each failure is logged once here; LogSubscriptionException returns the same exception,
        // so the Error is rebuilt with it unchanged.
        if ((parsed as Elvera.Batteries.Errors.Result<T, global::System.Exception>.Error) != null)
        {
          error = (Elvera.Batteries.Errors.Result<T, global::System.Exception>.Error)parsed;
          exception = error.Item;
          logged = Elvera.Batteries.Errors.Result<T, global::System.Exception>.NewError(SubscriptionHelpers.LogSubscriptionException(this.@this, exception));
        }
        else
        {
          ok = (Elvera.Batteries.Errors.Result<T, global::System.Exception>.Ok)parsed;
          logged = Elvera.Batteries.Errors.Result<T, global::System.Exception>.NewOk(ok.Item);
        }
        checkedResult = logged;
        Elvera.Batteries.Errors.Result<T, global::System.Exception> traced;
        // This second pass only adds a trace line on success; an Error is copied through with the
        // same exception.
        if ((checkedResult as Elvera.Batteries.Errors.Result<T, global::System.Exception>.Error) != null)
        {
          error = (Elvera.Batteries.Errors.Result<T, global::System.Exception>.Error)checkedResult;
          traced = Elvera.Batteries.Errors.Result<T, global::System.Exception>.NewError(error.Item);
        }
        else
        {
          ok = (Elvera.Batteries.Errors.Result<T, global::System.Exception>.Ok)checkedResult;
          T value = ok.Item;
          this.@this.log.Trace("Subscriptions result is successfull");
          traced = Elvera.Batteries.Errors.Result<T, global::System.Exception>.NewOk(value);
        }
        finalResult = traced;
        FSharpOption<T> optionResult;
        // Ok becomes Some of the parsed value; Error becomes None, which F# represents as null,
        // and the exception is dropped after the warning above.
        if ((finalResult as Elvera.Batteries.Errors.Result<T, global::System.Exception>.Ok) != null)
        {
          ok = (Elvera.Batteries.Errors.Result<T, global::System.Exception>.Ok)finalResult;
          optionResult = FSharpOption<T>.Some(ok.Item);
        }
        else
        {
          optionResult = (FSharpOption<T>)null;
        }
        option = optionResult;
        // The option is already known, so the returned async just delivers it when run.
        return AsyncPrimitives.MakeAsync(new OptionAsyncReturner<T>(option));
      }
    }
    /// <summary>
    /// Async body that runs computation and passes its result to binder, continuing with the async
    /// that binder returns.
    /// </summary>
    [Serializable]
    internal sealed class AsyncBinder<T> : FSharpFunc<AsyncActivation<FSharpOption<T>>, AsyncReturn>
    {
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      public FSharpAsync<Elvera.Batteries.Errors.Result<Elvera.Http.HttpResp, global::System.Exception>> computation;

      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      public FSharpFunc<Elvera.Batteries.Errors.Result<Elvera.Http.HttpResp, global::System.Exception>, FSharpAsync<FSharpOption<T>>> binder;

      [global::System.Diagnostics.DebuggerNonUserCode]
      internal AsyncBinder(FSharpAsync<Elvera.Batteries.Errors.Result<Elvera.Http.HttpResp, global::System.Exception>> computation, FSharpFunc<Elvera.Batteries.Errors.Result<Elvera.Http.HttpResp, global::System.Exception>, FSharpAsync<FSharpOption<T>>> binder)
      {
        this.computation = computation;
        this.binder = binder;
      }
      public override AsyncReturn Invoke(AsyncActivation<FSharpOption<T>> ctxt)
      {
        // Bind wires ctxt so that the option produced by binder's async reaches the caller's
        // continuation.
        return AsyncPrimitives.Bind(ctxt, computation, binder);
      }
    }
    /// <summary>
    /// Entry closure that captures the client, auth tokens, URL and reader; each call to Invoke
    /// builds a new request and a new handler.
    /// </summary>
    [Serializable]
    internal sealed class FetchSubscriptionFunc<T> : FSharpFunc<Unit, FSharpAsync<FSharpOption<T>>>
    {
            [DebuggerNonUserCode]
            internal FetchSubscriptionFunc(Elvera.Api.SubscriptionApi.SubscriptionClient @this, AuthDetails auth, string url, Elvera.Json.JsonReader<T> jsonReader)
            {
                this.@this = @this;
                this.auth = auth;
                this.url = url;
                this.jsonReader = jsonReader;
            }

      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      public Elvera.Api.SubscriptionApi.SubscriptionClient @this;
      public AuthDetails auth;
      public string url;
      public Elvera.Json.JsonReader<T> jsonReader;
      public override FSharpAsync<FSharpOption<T>> Invoke(Unit unitVar)
      {
        // The CSRF token is sent both as a header and, with the auth and TDI tokens, as cookies;
        // new Uri(url) throws here for a null or malformed url, before any async work exists.
        FSharpAsync<Elvera.Batteries.Errors.Result<Elvera.Http.HttpResp, global::System.Exception>> request = Elvera.Http.IHttpClientEx.GetWithCookies(Elvera.Http.IHttpClientEx.WithCsrfHeader(this.@this.http, auth.CsrfToken), new Uri(url), AuthDetails.converToCookies(auth.AuthToken, auth.CsrfToken, auth.TDIToken));
        FSharpFunc<Elvera.Batteries.Errors.Result<Elvera.Http.HttpResp, global::System.Exception>, FSharpAsync<FSharpOption<T>>> handler = new ResponseHandler<T>(this.@this, jsonReader);
        // The returned async sends nothing and handles nothing until it is started; MakeAsync
        // defers the Bind in AsyncBinder until then.
        return AsyncPrimitives.MakeAsync(new AsyncBinder<T>(request, handler));
      }
    }
  }
}
