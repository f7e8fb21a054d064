/*
 * Builds the F# async steps for logging in during an anonymous session. OAuthLoginRequest turns
 * config, client version and OAuth code fields into a JSON body and posts it to the code-exchange
 * URL with the session's CSRF header and cookies. The bind classes attach a response handler to
 * that HTTP computation. On the cookie path, HandleLoginHttpResponse passes an Ok response to
 * parseHttpResponseForLogin with ParseLoginResponse, which defers a CookieLoginRequest that
 * fetches user data only when a bramemex cookie is present. HTTP and cookie failures come back as
 * Error values inside a completed async rather than as thrown exceptions.
 */
using System;
using System.Collections.Generic;
using Elvera.Batteries.Errors;
using Elvera.Http;
using Elvera.Json;
using Elvera.Auth.Data;
using Elvera.Auth.Interfaces;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;
using AuthClient = Elvera.Auth.AuthApi.AuthClient;
using LoginResult = Elvera.Batteries.Errors.Result<Elvera.Auth.Interfaces.AuthStatusInternal<System.Tuple<Elvera.Auth.Interfaces.AuthDetails, Elvera.Auth.Data.AuthUserData>>, System.Exception>;
using HttpResult = Elvera.Batteries.Errors.Result<Elvera.Http.HttpResp, System.Exception>;

namespace AuthFlows
{
  internal static partial class AnonymousLoginContinuations
  {
    internal sealed partial class LoginBindContinuation : FSharpFunc<AsyncActivation<LoginResult>, AsyncReturn>
    {
      /// <summary>
      /// Only stores the two parts; no request is sent until Invoke runs inside an async.
      /// </summary>
      internal LoginBindContinuation(FSharpAsync<HttpResult> computation, FSharpFunc<HttpResult, FSharpAsync<LoginResult>> binder)
      {
        this.computation = computation;
        this.binder = binder;
      }

      public override AsyncReturn Invoke(AsyncActivation<LoginResult> ctxt)
      {
        // Bind runs the HTTP computation first, then feeds its HttpResult to the binder, and the
        // async the binder returns finishes the caller's context.
        return AsyncPrimitives.Bind<LoginResult, HttpResult>(ctxt, computation, binder);
      }
    }

    [Serializable]
    internal sealed class OAuthLoginRequest : FSharpFunc<Unit, FSharpAsync<LoginResult>>
    {
      /// <summary>
      /// These public fields are read in Invoke, so they must be set before the request is built.
      /// </summary>
      public AuthClient @this;
      public OAuthDetails creds;
      public AnonymousAuthDetails auth;
      public string clientVersionString;

      public override FSharpAsync<LoginResult> Invoke(Unit unitVar)
      {
        string str1 = @this.config.app;
        // A null string becomes a JSON null rather than a missing key, so the body always carries
        // all five fixed keys; with a null app it holds "app": null.
        KeyValuePair<string, JsonValue> keyValuePair1 = new KeyValuePair<string, JsonValue>("app", !object.ReferenceEquals(str1, null) ? JsonValue.NewString(str1) : JsonValue.Null);
        KeyValuePair<string, JsonValue> keyValuePair2 = new KeyValuePair<string, JsonValue>("app_version", !object.ReferenceEquals(clientVersionString, null) ? JsonValue.NewString(clientVersionString) : JsonValue.Null);
        KeyValuePair<string, JsonValue> keyValuePair3 = new KeyValuePair<string, JsonValue>("code_verifier", !object.ReferenceEquals(creds.CodeVerifier, null) ? JsonValue.NewString(creds.CodeVerifier) : JsonValue.Null);
        KeyValuePair<string, JsonValue> keyValuePair4 = new KeyValuePair<string, JsonValue>("code", !object.ReferenceEquals(creds.Code, null) ? JsonValue.NewString(creds.Code) : JsonValue.Null);
        string str2 = @this.config.clientId;
        KeyValuePair<string, JsonValue> keyValuePair5 = new KeyValuePair<string, JsonValue>("client_id", !object.ReferenceEquals(str2, null) ? JsonValue.NewString(str2) : JsonValue.Null);
        // The result order is app, app_version, code_verifier, code, client_id, then one entry for
        // each pair from getContaierIdArgs(true), mapped by ArgPairToJsonEntry and appended after
        // the fixed five.
        FSharpList<KeyValuePair<string, JsonValue>> properties = Operators.op_Append<KeyValuePair<string, JsonValue>>(FSharpList<KeyValuePair<string, JsonValue>>.Cons(keyValuePair1, FSharpList<KeyValuePair<string, JsonValue>>.Cons(keyValuePair2, FSharpList<KeyValuePair<string, JsonValue>>.Cons(keyValuePair3, FSharpList<KeyValuePair<string, JsonValue>>.Cons(keyValuePair4, FSharpList<KeyValuePair<string, JsonValue>>.Cons(keyValuePair5, FSharpList<KeyValuePair<string, JsonValue>>.Empty))))), ListModule.Map<Tuple<string, string>, KeyValuePair<string, JsonValue>>(new ArgPairToJsonEntry(), @this.getContaierIdArgs(true)));
        // The body is serialized once here, and the same string is posted below.
        string s = JsonValue.serialize(JsonValue.ofPairs(properties));
        (@this.log).Trace("Logging in via OAuth...");
        // This only describes the POST: the client gets the anonymous session's CSRF token as a
        // header, the tuple list is empty, and auth.toCookies() supplies the cookies.
        FSharpAsync<HttpResult> computation =
            IHttpClientEx.PostJson(
                IHttpClientEx.WithCsrfHeader(@this.http, FSharpOption<string>.Some(auth.CsrfToken)),
                new Uri(@this.config.codeExchangeLogInUrl),
                FSharpList<Tuple<string, string>>.Empty,
                auth.toCookies(), s);
        // The handler gets the client and the anonymous details, so the response can be read
        // against the same session.
        FSharpFunc<HttpResult, FSharpAsync<LoginResult>> func =
            new HandleLoginResponse(@this, auth);
        // The returned async is cold: the POST and the handler run only when a caller starts or
        // binds it.
        return AsyncPrimitives.MakeAsync<LoginResult>(
            new LoginBindContinuation(computation, func));
      }
    }

    [Serializable]
    internal sealed class TupleToJsonPair : FSharpFunc<Tuple<string, string>, KeyValuePair<string, JsonValue>>
    {
      internal TupleToJsonPair()
      {
      }

      public override KeyValuePair<string, JsonValue> Invoke(Tuple<string, string> tupledArg)
      {
        string key = tupledArg.Item1;
        string value = tupledArg.Item2;
        // A null value maps to JSON null in the same way as the fixed fields above, so ("k", null)
        // becomes k: null.
        JsonValue jsonValue = !object.ReferenceEquals(value, null) ? JsonValue.NewString(value) : JsonValue.Null;
        return new KeyValuePair<string, JsonValue>(key, jsonValue);
      }
    }

    [Serializable]
    internal sealed class ReturnLoginResult : FSharpFunc<AsyncActivation<LoginResult>, AsyncReturn>
    {
      public LoginResult value;

      /// <summary>
      /// Holds a finished result so that a plain value can be returned where an async is expected.
      /// </summary>
      internal ReturnLoginResult(LoginResult value)
      {
        this.value = value;
      }

      public override AsyncReturn Invoke(AsyncActivation<LoginResult> ctxt)
      {
        // An Error result also leaves through OnSuccess, so failures reach callers as data and
        // never as async exceptions.
        return ctxt.OnSuccess(value);
      }
    }

    [Serializable]
    internal sealed partial class CookieLoginRequest : FSharpFunc<Unit, FSharpAsync<LoginResult>>
    {
      public AuthClient @this;
      /// <summary>
      /// A reference cell is read at Invoke time, so a name assigned after this object is built is
      /// still used.
      /// </summary>
      public FSharpRef<string> userName;
      public FSharpOption<string> bramemexCookie;
      public FSharpOption<string> csrfTokenCookie;
      public FSharpOption<string> tdiTokenCookie;
      public FSharpOption<string> authPolicy;

      internal CookieLoginRequest(AuthClient @this, FSharpRef<string> userName, FSharpOption<string> bramemexCookie, FSharpOption<string> csrfTokenCookie, FSharpOption<string> tdiTokenCookie, FSharpOption<string> authPolicy)
      {
          this.@this = @this;
          this.userName = userName;
          this.bramemexCookie = bramemexCookie;
          this.csrfTokenCookie = csrfTokenCookie;
          this.tdiTokenCookie = tdiTokenCookie;
          this.authPolicy = authPolicy;
      }

      public override FSharpAsync<LoginResult> Invoke(Unit unitVar)
      {
        // An F# None option is a null reference, so this test means "bramemex cookie present".
        if ((object) bramemexCookie != null)
        {
          string bramemex = bramemexCookie.Value;
          (@this.log).Trace("Reading bramemex from cookies...");
          // The CSRF, tdi and policy options pass through unchanged, and any of them may be None.
          return @this.getUserData(new AuthDetails(userName.contents, bramemex, csrfTokenCookie, tdiTokenCookie, authPolicy));
        }
        // With no bramemex cookie, no user-data call is made, and the login fails with this error.
        LoginResult error = LoginResult.NewError(new Exception("No bramemex cookie"));
        return AsyncPrimitives.MakeAsync<LoginResult>(new ReturnLoginResult(error));
      }
    }

    [Serializable]
    internal sealed partial class ParseLoginResponse : OptimizedClosures.FSharpFunc<HttpResp, Tuple<FSharpOption<string>, FSharpOption<string>, FSharpOption<string>, FSharpOption<string>>, FSharpAsync<LoginResult>>
    {
      public AuthClient @this;
      public FSharpRef<string> userName;

      /// <summary>
      /// The tuple order is bramemex, CSRF token, tdi token, auth policy, and it must match the
      /// positional reads below.
      /// </summary>
      internal ParseLoginResponse(AuthClient @this, FSharpRef<string> userName)
      {
          this.@this = @this;
          this.userName = userName;
      }

      /// <summary>
      /// Each cookie option is read by its tuple position, so reordering the tuple would feed the
      /// wrong cookie into AuthDetails.
      /// </summary>
      public override FSharpAsync<LoginResult> Invoke(HttpResp response, Tuple<FSharpOption<string>, FSharpOption<string>, FSharpOption<string>, FSharpOption<string>> tupledArg)
      {
        FSharpOption<string> bramemexCookie = tupledArg.Item1;
        FSharpOption<string> csrfTokenCookie = tupledArg.Item2;
        FSharpOption<string> tdiTokenCookie = tupledArg.Item3;
        FSharpOption<string> authPolicy = tupledArg.Item4;
        // Delay holds off the cookie check and getUserData until the returned async runs.
        return ExtraTopLevelOperators.DefaultAsyncBuilder.Delay<LoginResult>(
            new CookieLoginRequest(@this, userName, bramemexCookie, csrfTokenCookie, tdiTokenCookie, authPolicy));
      }
    }

    [Serializable]
    internal sealed class ReturnLoginValue : FSharpFunc<AsyncActivation<LoginResult>, AsyncReturn>
    {
      public LoginResult value;

      internal ReturnLoginValue(LoginResult value)
      {
        this.value = value;
      }

      public override AsyncReturn Invoke(AsyncActivation<LoginResult> ctxt)
      {
        return ctxt.OnSuccess(value);
      }
    }

    [Serializable]
    internal sealed class HandleLoginHttpResponse : FSharpFunc<HttpResult, FSharpAsync<LoginResult>>
    {
      public AuthClient @this;
      public FSharpRef<string> userName;

      internal HandleLoginHttpResponse(AuthClient @this, FSharpRef<string> userName)
      {
          this.@this = @this;
          this.userName = userName;
      }

      public override FSharpAsync<LoginResult> Invoke(HttpResult response)
      {
        // On success, the raw response and a parser are passed to parseHttpResponseForLogin, and
        // the parser receives the extracted cookie options.
        if ((object) response is HttpResult.Ok)
        {
          HttpResult.Ok ok = (HttpResult.Ok) (object) response;
          return @this.parseHttpResponseForLogin<Tuple<AuthDetails, AuthUserData>, Exception>(ok.Item, new ParseLoginResponse(@this, userName));
        }
        // Result has only Ok and Error cases, so any response that is not Ok is cast to Error
        // here.
        HttpResult.Error failure = (HttpResult.Error) (object) response;
        Exception exception = failure.Item;
        LoginResult error = LoginResult.NewError(exception);
        // The HTTP exception is kept as the login error and comes back as an already-finished
        // async.
        return AsyncPrimitives.MakeAsync<LoginResult>(new ReturnLoginValue(error));
      }
    }

    [Serializable]
    internal sealed class BindLoginHttpCall : FSharpFunc<AsyncActivation<LoginResult>, AsyncReturn>
    {
      public FSharpAsync<HttpResult> computation;
      public FSharpFunc<HttpResult, FSharpAsync<LoginResult>> binder;

      internal BindLoginHttpCall(FSharpAsync<HttpResult> computation, FSharpFunc<HttpResult, FSharpAsync<LoginResult>> binder)
      {
        this.computation = computation;
        this.binder = binder;
      }

      public override AsyncReturn Invoke(AsyncActivation<LoginResult> ctxt)
      {
        // The HTTP computation runs first, and its result selects the login async through the
        // binder.
        return AsyncPrimitives.Bind<LoginResult, HttpResult>(ctxt, computation, binder);
      }
    }

    [Serializable]
    internal sealed partial class CredentialLoginState : FSharpFunc<Unit, FSharpAsync<LoginResult>>
    {
      /// <summary>
      /// The client, credential type, anonymous session and version string are held as public
      /// fields for a credential login step.
      /// </summary>
      public AuthClient @this;
      public AuthCredentialType creds;
      public AnonymousAuthDetails auth;
      public string clientVersionString;
    }
  }
}
