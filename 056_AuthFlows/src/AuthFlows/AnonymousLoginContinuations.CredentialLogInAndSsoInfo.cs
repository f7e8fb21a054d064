/*
 * Builds two authentication requests as F# async continuation objects that share an AuthClient,
 * referenced as @this, for config, HTTP client and logging. CredentialLoginState.Invoke turns the
 * stored credential into a JSON login body and posts it with a CSRF header and the auth cookies.
 * It then binds the response to HandleLoginHttpResponse, which also receives a reference cell
 * holding the username. FetchEdcAsync sends a GET to the anonymous URL with app and container
 * query arguments and an optional tdi pair. EdcBindAsync passes that response to
 * EdcResponseHandler, which turns status and body into a Result<AuthEDC, Exception> and completes
 * it through one of three small return objects.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Elvera.Auth.AuthApi;
using Elvera.Auth.Data;
using Elvera.Auth.Interfaces;
using Elvera.Batteries.Errors;
using Elvera.Http;
using Elvera.Json;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;
namespace AuthFlows {

  internal static partial class AnonymousLoginContinuations {

    internal sealed partial class CredentialLoginState : FSharpFunc<Unit, FSharpAsync<Result<AuthStatusInternal<Tuple<AuthDetails, AuthUserData>>, Exception>>> {

      /// <summary>
      /// Chooses the credential branch, builds the request body in a fixed order, and returns an
      /// async that posts it and feeds the outcome to HandleLoginHttpResponse; nothing here awaits
      /// the response.
      /// </summary>
      public override FSharpAsync<Result<AuthStatusInternal<Tuple<AuthDetails, AuthUserData>>, Exception>> Invoke(Unit unitVar) {
        // Mutable cell passed to the response handler; it stays empty for Google logins and is
        // filled with EmailOrUsername only on the email/password branch.
        FSharpRef<string> FSharpRef_username_ = new FSharpRef<string>("");
        FSharpList<KeyValuePair<string, JsonValue>> authStepData;
        AuthCredentialType creds = this.creds;
        // Google login nests the token as {"google_login": {"access_token": ...}}; a null token is
        // sent as JSON null rather than omitted.
        if (creds is AuthCredentialType.AuthGoogleDetails googleCreds) {
          AuthGoogleDetails google = googleCreds.item;
          this.@this.log.Trace<string>("Logging in with Google...");
          string accessToken = google.AccessToken;
          JsonValue tokenValue;
          if (object.ReferenceEquals(accessToken, null)) {
            tokenValue = JsonValue.Null;
          }
          else {
            tokenValue = JsonValue.NewString(accessToken);
          }
          FSharpList<KeyValuePair<string, JsonValue>> googlePairs = FSharpList<KeyValuePair<string, JsonValue>>.Cons(new KeyValuePair<string, JsonValue>("access_token", tokenValue), FSharpList<KeyValuePair<string, JsonValue>>.Empty);
          authStepData = FSharpList<KeyValuePair<string, JsonValue>>.Cons(new KeyValuePair<string, JsonValue>("google_login", JsonValue.ofPairs(googlePairs)), FSharpList<KeyValuePair<string, JsonValue>>.Empty);
        }
        else if (creds is AuthCredentialType.OAuthDetails) {
          this.@this.log.Trace<string>("Logging in with OAuth...");
          // This exception is thrown directly from Invoke instead of being returned as an Error
          // result, so callers see it before any HTTP call is built.
          throw new Exception("OAuthDetails via another method");
        }
        else {
          // The direct cast means any credential case other than Google and OAuth that is not
          // AuthLoginPassword throws InvalidCastException here.
          AuthCredentialType.AuthLoginPassword loginPassword = (AuthCredentialType.AuthLoginPassword)creds;
          AuthCredential credential = loginPassword.item;
          this.@this.log.Trace<string>("Logging in with email/pass...");
          // Stored before the body is built so the handler can see which user attempted the login.
          FSharpRef_username_.contents = credential.EmailOrUsername;
          string email = credential.EmailOrUsername;
          JsonValue emailValue;
          if (object.ReferenceEquals(email, null)) {
            emailValue = JsonValue.Null;
          }
          else {
            emailValue = JsonValue.NewString(email);
          }
          KeyValuePair<string, JsonValue> emailPair = new KeyValuePair<string, JsonValue>("email", emailValue);
          string password = credential.Password;
          JsonValue passwordValue;
          if (object.ReferenceEquals(password, null)) {
            passwordValue = JsonValue.Null;
          }
          else {
            passwordValue = JsonValue.NewString(password);
          }
          // Email and password are nested as {"email_login": {"email": ..., "password": ...}},
          // with each null string sent as JSON null.
          FSharpList<KeyValuePair<string, JsonValue>> emailPairs = FSharpList<KeyValuePair<string, JsonValue>>.Cons(emailPair, FSharpList<KeyValuePair<string, JsonValue>>.Cons(new KeyValuePair<string, JsonValue>("password", passwordValue), FSharpList<KeyValuePair<string, JsonValue>>.Empty));
          authStepData = FSharpList<KeyValuePair<string, JsonValue>>.Cons(new KeyValuePair<string, JsonValue>("email_login", JsonValue.ofPairs(emailPairs)), FSharpList<KeyValuePair<string, JsonValue>>.Empty);
        }

        string appName = this.@this.config.app;
        JsonValue appValue;
        if (object.ReferenceEquals(appName, null)) {
          appValue = JsonValue.Null;
        }
        else {
          appValue = JsonValue.NewString(appName);
        }
        KeyValuePair<string, JsonValue> appPair = new KeyValuePair<string, JsonValue>("app", appValue);
        // clientVersionString follows the same null-to-JSON-null rule as the other fields.
        JsonValue versionValue = ((!object.ReferenceEquals(clientVersionString, null)) ? JsonValue.NewString(clientVersionString) : JsonValue.Null);
        FSharpList<KeyValuePair<string, JsonValue>> appPairs = FSharpList<KeyValuePair<string, JsonValue>>.Cons(appPair, FSharpList<KeyValuePair<string, JsonValue>>.Cons(new KeyValuePair<string, JsonValue>("app_version", versionValue), FSharpList<KeyValuePair<string, JsonValue>>.Empty));
        // Container arguments come from getContaierIdArgs(true) and are turned into JSON pairs by
        // TupleToJsonPair, so they sit at the top level of the body, not inside the credential
        // object.
        FSharpList<KeyValuePair<string, JsonValue>> containerPairs = ListModule.Map<Tuple<string, string>, KeyValuePair<string, JsonValue>>(new TupleToJsonPair(), this.@this.getContaierIdArgs(true));
        // Top-level key order is app, app_version, the credential block, then container pairs; for
        // a password login the body reads {"app":…, "app_version":…, "email_login":{…}, …container
        // pairs}.
        FSharpList<KeyValuePair<string, JsonValue>> requestPairs = Operators.op_Append(appPairs, Operators.op_Append(authStepData, containerPairs));
        string body = JsonValue.serialize(JsonValue.ofPairs(requestPairs));
        this.@this.log.Trace<string>("Logging in...");
        // The CSRF token is attached as a header through the client wrapper, while the auth
        // cookies are passed separately to PostJson.
        IHttpClient client = IHttpClientEx.WithCsrfHeader(this.@this.http, FSharpOption<string>.Some(auth.CsrfToken));
        Uri requestUri = new Uri(this.@this.config.newLogInUrl);
        FSharpList<Tuple<string, string>> headers = FSharpList<Tuple<string, string>>.Empty;
        FSharpAsync<Result<HttpResp, Exception>> request = IHttpClientEx.PostJson(client, requestUri, headers, auth.toCookies(), body);
        FSharpFunc<Result<HttpResp, Exception>, FSharpAsync<Result<AuthStatusInternal<Tuple<AuthDetails, AuthUserData>>, Exception>>> handler = new HandleLoginHttpResponse(this.@this, FSharpRef_username_);
        // The post computation and handler are combined through BindLoginHttpCall, so the handler
        // runs only with the result of this request.
        return AsyncPrimitives.MakeAsync<Result<AuthStatusInternal<Tuple<AuthDetails, AuthUserData>>, Exception>>(new BindLoginHttpCall(request, handler));
      }
    }

    /// <summary>
    /// Wraps a tdi token as a one-element list [("tdi", token)]; FetchEdcAsync maps it over an
    /// option, so None stays None.
    /// </summary>
    [Serializable]
    internal sealed class TdiQueryMapper : FSharpFunc<string, FSharpList<Tuple<string, string>>> {

      [DebuggerNonUserCode]
      internal TdiQueryMapper() {
      }

      public override FSharpList<Tuple<string, string>> Invoke(string tdi) {
        return FSharpList<Tuple<string, string>>.Cons(new Tuple<string, string>("tdi", tdi), FSharpList<Tuple<string, string>>.Empty);
      }
    }

    /// <summary>
    /// Completes an activation with a stored Result that already holds the non-200 error; the error
    /// travels inside the Result, so OnSuccess is correct here.
    /// </summary>
    [Serializable]
    internal sealed class AuthEdcFailureReturn : FSharpFunc<AsyncActivation<Result<AuthEDC, Exception>>, AsyncReturn> {

      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public Result<AuthEDC, Exception> value;

      [DebuggerNonUserCode]
      internal AuthEdcFailureReturn(Result<AuthEDC, Exception> value) {
        this.value = value;
      }

      public override AsyncReturn Invoke(AsyncActivation<Result<AuthEDC, Exception>> ctxt) {
        return ctxt.OnSuccess(value);
      }
    }

    /// <summary>
    /// Delegates to the wrapped formatter; this lets the %A printer be handed on as its own
    /// function object.
    /// </summary>
    [Serializable]
    internal sealed class ErrorFormatter : FSharpFunc<JsonError, string> {

      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public FSharpFunc<JsonError, string> Formatter;

      [DebuggerNonUserCode]
      internal ErrorFormatter(FSharpFunc<JsonError, string> formatter) {
        this.Formatter = formatter;
      }

      public override string Invoke(JsonError error) {
        return Formatter.Invoke(error);
      }
    }

    /// <summary>
    /// Turns a JSON parse error into a plain Exception whose message is the formatted error text.
    /// </summary>
    [Serializable]
    internal sealed class JsonErrorToException : FSharpFunc<JsonError, Exception> {

      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public FSharpFunc<JsonError, string> formatError;

      [DebuggerNonUserCode]
      internal JsonErrorToException(FSharpFunc<JsonError, string> formatError) {
        this.formatError = formatError;
      }

      public override Exception Invoke(JsonError x) {
        return new Exception(formatError.Invoke(x));
      }
    }

    /// <summary>
    /// Completes the activation with the parsed AuthEDC or the parse error built for a 200
    /// response.
    /// </summary>
    [Serializable]
    internal sealed class AuthEdcParsedReturn : FSharpFunc<AsyncActivation<Result<AuthEDC, Exception>>, AsyncReturn> {

      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public Result<AuthEDC, Exception> value;

      [DebuggerNonUserCode]
      internal AuthEdcParsedReturn(Result<AuthEDC, Exception> value) {
        this.value = value;
      }

      public override AsyncReturn Invoke(AsyncActivation<Result<AuthEDC, Exception>> ctxt) {
        return ctxt.OnSuccess(value);
      }
    }

    /// <summary>
    /// Completes the activation with the transport exception taken unchanged from the HTTP result.
    /// </summary>
    [Serializable]
    internal sealed class AuthEdcNetworkErrorReturn : FSharpFunc<AsyncActivation<Result<AuthEDC, Exception>>, AsyncReturn> {

      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public Result<AuthEDC, Exception> value;

      [DebuggerNonUserCode]
      internal AuthEdcNetworkErrorReturn(Result<AuthEDC, Exception> value) {
        this.value = value;
      }

      public override AsyncReturn Invoke(AsyncActivation<Result<AuthEDC, Exception>> ctxt) {
        return ctxt.OnSuccess(value);
      }
    }

    [Serializable]
    internal sealed class EdcResponseHandler : FSharpFunc<Result<HttpResp, Exception>, FSharpAsync<Result<AuthEDC, Exception>>> {

      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public AuthClient @this;

      internal EdcResponseHandler(AuthClient @this)
      {
          this.@this = @this;
      }

      /// <summary>
      /// Maps the HTTP outcome to three cases: a 200 body parsed for AuthEDC, any other status
      /// turned into an Error, or a failed request passed through as its own exception.
      /// </summary>
      public override FSharpAsync<Result<AuthEDC, Exception>> Invoke(Result<HttpResp, Exception> response) {
        Result<AuthEDC, Exception> result;
        if (response is Result<HttpResp, Exception>.Ok ok) {
          HttpResp item = ok.Item;
          switch ((int)item.StatusCode) {
            case 200: {
              // Only the "managedModeInfo" field of the body is read, using AuthEDC.jsonReader;
              // the rest of the body is ignored.
              Result<AuthEDC, JsonError> source = JsonR.readString<AuthEDC>(JsonR.field<AuthEDC>("managedModeInfo", AuthEDC.jsonReader), item.ResponseBody);
              // Formats the JsonError with %A so the exception message shows the structured error
              // value.
              FSharpFunc<JsonError, string> onError = PrintfModule.PrintFormatToStringThen<FSharpFunc<JsonError, string>>(new PrintfFormat<FSharpFunc<JsonError, string>, Unit, string, string, JsonError>("%A"));
              ErrorFormatter formatter = new ErrorFormatter(onError);
              JsonErrorToException toException = new JsonErrorToException(formatter);
              if (source is Result<AuthEDC, JsonError>.Error error) {
                result = Result<AuthEDC, Exception>.NewError(toException.Invoke(error.Item));
              }
              else {
                result = Result<AuthEDC, Exception>.NewOk(((Result<AuthEDC, JsonError>.Ok)source).Item);
              }
              return AsyncPrimitives.MakeAsync<Result<AuthEDC, Exception>>(new AuthEdcParsedReturn(result));
            }
            default: {
              int statusCode = (int)item.StatusCode;
              // Builds a message such as "/oranonymous response code = 404" and logs it as a
              // warning before returning it as an Error.
              Exception failure = new Exception(PrintfModule.PrintFormatToStringThen<FSharpFunc<int, string>>(new PrintfFormat<FSharpFunc<int, string>, Unit, string, string, int>("/oranonymous response code = %d")).Invoke(statusCode));
              this.@this.log.WarnException("/oranonymous response code is not 200", failure);
              result = Result<AuthEDC, Exception>.NewError(failure);
              return AsyncPrimitives.MakeAsync<Result<AuthEDC, Exception>>(new AuthEdcFailureReturn(result));
            }
          }
        }
        // Reaching here means the response was not Ok, so the cast to the Error case holds for a
        // two-case Result.
        Result<HttpResp, Exception>.Error networkError = (Result<HttpResp, Exception>.Error)response;
        result = Result<AuthEDC, Exception>.NewError(networkError.Item);
        return AsyncPrimitives.MakeAsync<Result<AuthEDC, Exception>>(new AuthEdcNetworkErrorReturn(result));
      }
    }

    /// <summary>
    /// Starts the GET computation inside the given activation and continues with the binder, so
    /// EdcResponseHandler runs on its result.
    /// </summary>
    [Serializable]
    internal sealed class EdcBindAsync : FSharpFunc<AsyncActivation<Result<AuthEDC, Exception>>, AsyncReturn> {

      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public FSharpAsync<Result<HttpResp, Exception>> computation;

      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public FSharpFunc<Result<HttpResp, Exception>, FSharpAsync<Result<AuthEDC, Exception>>> binder;

      [DebuggerNonUserCode]
      internal EdcBindAsync(FSharpAsync<Result<HttpResp, Exception>> computation, FSharpFunc<Result<HttpResp, Exception>, FSharpAsync<Result<AuthEDC, Exception>>> binder) {
        this.computation = computation;
        this.binder = binder;
      }

      public override AsyncReturn Invoke(AsyncActivation<Result<AuthEDC, Exception>> ctxt) {
        return AsyncPrimitives.Bind<Result<AuthEDC, Exception>, Result<HttpResp, Exception>>(ctxt, computation, binder);
      }
    }

    [Serializable]
    internal sealed class FetchEdcAsync : FSharpFunc<Unit, FSharpAsync<Result<AuthEDC, Exception>>> {

      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public AuthClient @this;

      public FSharpOption<string> tdiToken;

      /// <summary>
      /// Builds the anonymous request: the app name first, then getContaierIdArgs(false), which
      /// differs from the login path that passes true.
      /// </summary>
      public override FSharpAsync<Result<AuthEDC, Exception>> Invoke(Unit unitVar) {
        FSharpList<Tuple<string, string>> queryArgs = Operators.op_Append(FSharpList<Tuple<string, string>>.Cons(new Tuple<string, string>("app", this.@this.config.app), FSharpList<Tuple<string, string>>.Empty), this.@this.getContaierIdArgs(false));
        // F# represents None as null, so the null check below picks an empty list when there is no
        // tdi token.
        FSharpOption<FSharpList<Tuple<string, string>>> tdiArgs = OptionModule.Map<string, FSharpList<Tuple<string, string>>>(new TdiQueryMapper(), tdiToken);
        FSharpList<Tuple<string, string>> cookies;
        if (tdiArgs == null) {
          cookies = FSharpList<Tuple<string, string>>.Empty;
        }
        else {
          // For tdiToken = Some "abc" this yields [("tdi", "abc")], which is passed as the cookie
          // list of the GET request.
          cookies = tdiArgs.Value;
        }
        FSharpAsync<Result<HttpResp, Exception>> computation = IHttpClientEx.GetWithCookiesAndQuery(this.@this.http, new Uri(this.@this.config.anonymousUrl), cookies, queryArgs);
        FSharpFunc<Result<HttpResp, Exception>, FSharpAsync<Result<AuthEDC, Exception>>> binder = new EdcResponseHandler(this.@this);
        return AsyncPrimitives.MakeAsync<Result<AuthEDC, Exception>>(new EdcBindAsync(computation, binder));
      }
    }

    /// <summary>
    /// Produces the same one-pair ("tdi", token) list as TdiQueryMapper.
    /// </summary>
    [Serializable]
    internal sealed class TdiTokenArgs : FSharpFunc<string, FSharpList<Tuple<string, string>>> {

      [DebuggerNonUserCode]
      internal TdiTokenArgs() {
      }

      public override FSharpList<Tuple<string, string>> Invoke(string tdiToken) {
        return FSharpList<Tuple<string, string>>.Cons(new Tuple<string, string>("tdi", tdiToken), FSharpList<Tuple<string, string>>.Empty);
      }
    }

    [Serializable]
    internal sealed partial class StatusReturn : FSharpFunc<AsyncActivation<Result<AuthStatusInternal<Tuple<AuthDetails, AuthUserData>>, Exception>>, AsyncReturn> {

      /// <summary>
      /// Holds the login status Result that this object returns to the waiting activation.
      /// </summary>
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public Result<AuthStatusInternal<Tuple<AuthDetails, AuthUserData>>, Exception> value;

      [DebuggerNonUserCode]
      internal StatusReturn(Result<AuthStatusInternal<Tuple<AuthDetails, AuthUserData>>, Exception> value) {
        this.value = value;
      }
    }
  }
}
