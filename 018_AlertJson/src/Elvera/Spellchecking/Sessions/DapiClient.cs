/*
 * Fetches user settings over HTTP and turns the response into an optional Settings value.
 * UserPropertiesRequest logs a trace, sends a GET to the URI in config.ty with cookies built from
 * auth.sp and auth.sq and a CSRF header taken from auth.sq, then binds the response into
 * SettingsResponseHandler. That handler chains ExtractOk200Body and ParseSettingsJson with Result
 * bind, so the first failure stops the chain, and every failure ends as None rather than a thrown
 * exception. CurriedStringFunctions holds small function objects that wrap curried string
 * functions, so each applied argument yields another wrapper until the final string is produced.
 */
using System;
using System.Diagnostics;
using Elvera.Api.Data;
using Elvera.Api.DapiApi;
using Elvera.Api.Interfaces;
using Elvera.Batteries.Errors;
using Elvera.Http;
using Elvera.Json;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;

namespace Elvera.Spellchecking.Sessions
{
  internal static class SettingsRequests
  {
    /// <summary>
    /// Identity continuation for PrintFormatToStringThen, so the formatted text comes back
    /// unchanged.
    /// </summary>
    [Serializable]
    internal class PassThroughString : FSharpFunc<string, string>
    {
      internal PassThroughString()
      {
      }

      public override string Invoke(string x)
      {
        return x;
      }
    }

    /// <summary>
    /// Delegates straight to Mapper and adds no logic of its own.
    /// </summary>
    [Serializable]
    internal class JsonErrorMessageMapper : FSharpFunc<JsonError, string>
    {
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public FSharpFunc<JsonError, string> Mapper;

      internal JsonErrorMessageMapper(FSharpFunc<JsonError, string> mapper)
      {
        this.Mapper = mapper;
      }

      public override string Invoke(JsonError error)
      {
        return this.Mapper.Invoke(error);
      }
    }
    /// <summary>
    /// Keeps only the rendered message text of the JsonError inside a plain Exception, so callers
    /// cannot recover the original error value.
    /// </summary>
    [Serializable]
    internal class JsonErrorToException : FSharpFunc<JsonError, Exception>
    {
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public FSharpFunc<JsonError, string> MessageFunc;


      internal JsonErrorToException(FSharpFunc<JsonError, string> messageFunc)
      {
        this.MessageFunc = messageFunc;
      }

      public override Exception Invoke(JsonError x)
      {
        return new Exception(MessageFunc.Invoke(x));
      }
    }
    /// <summary>
    /// Parses a JSON string into Settings, turning a JsonError into an Exception so it fits the
    /// Exception-typed chain in SettingsResponseHandler.
    /// </summary>
    [Serializable]
    internal class ParseSettingsJson : FSharpFunc<string, Result<Settings, Exception>>
    {
      internal ParseSettingsJson()
      {
      }

      public override Result<Settings, Exception> Invoke(string jsonString)
      {
        // Yields either Ok with the Settings or Error with the JsonError produced by
        // Settings.jsonReader.
        Result<Settings, JsonError> result = JsonR.readString<Settings>(Settings.jsonReader, jsonString);
        FSharpFunc<JsonError, Exception> func;
        // The "%A" format with the pass-through continuation gives a function that renders any
        // JsonError with F#'s structural printer, such as a union case name followed by its
        // fields.
        FSharpFunc<JsonError, string> fSharpFunc = PrintfModule.PrintFormatToStringThen<string, FSharpFunc<JsonError, string>>(new SettingsRequests.PassThroughString(), new PrintfFormat<FSharpFunc<JsonError, string>, Unit, string, string, JsonError>("%A"));
        FSharpFunc<JsonError, string> mapper = new SettingsRequests.JsonErrorMessageMapper(fSharpFunc);
        func = new SettingsRequests.JsonErrorToException(mapper);
        Result<Settings, JsonError> result2 = result;
        // Result has only Ok and Error cases, so anything that is not Error is Ok and the cast
        // below matches it.
        if (result2 is Result<Settings, JsonError>.Error)
        {
          JsonError error = ((Result<Settings, JsonError>.Error)result2).Item;
          return Result<Settings, Exception>.NewError(func.Invoke(error));
        }
        return Result<Settings, Exception>.NewOk(((Result<Settings, JsonError>.Ok)result2).Item);
      }
    }
    /// <summary>
    /// Adapts IHttpClientEx.TryGetOk200 into a function object so it can be passed to Result bind.
    /// </summary>
    [Serializable]
    internal class ExtractOk200Body : FSharpFunc<HttpResp, Result<string, Exception>>
    {
      internal ExtractOk200Body()
      {
      }

      public override Result<string, Exception> Invoke(HttpResp x)
      {
        return IHttpClientEx.TryGetOk200(x);
      }
    }
    /// <summary>
    /// Converts a request outcome into an async optional Settings, dropping the reason for any
    /// failure.
    /// </summary>
    [Serializable]
    internal class SettingsResponseHandler : FSharpFunc<Result<HttpResp, Exception>, FSharpAsync<FSharpOption<Settings>>>
    {
      internal SettingsResponseHandler()
      {
      }

      public override FSharpAsync<FSharpOption<Settings>> Invoke(Result<HttpResp, Exception> response)
      {
        FSharpFunc<string, Result<Settings, Exception>> func = new SettingsRequests.ParseSettingsJson();
        FSharpAsyncBuilder defaultAsyncBuilder = ExtraTopLevelOperators.DefaultAsyncBuilder;
        Result<Settings, Exception> result;
        // A failed request skips body extraction and carries its exception forward.
        Result<string, Exception> result2 = Result<HttpResp, Exception>.op_GreaterGreaterEquals<HttpResp, Exception, string>(response, new SettingsRequests.ExtractOk200Body());
        // Parsing runs only when a body was extracted, so an earlier error passes through
        // untouched.
        result = Result<string, Exception>.op_GreaterGreaterEquals<string, Exception, Settings>(result2, func);
        FSharpOption<Settings> fSharpOption;
        if (result is Result<Settings, Exception>.Ok)
        {
          Settings item = ((Result<Settings, Exception>.Ok)result).Item;
          fSharpOption = FSharpOption<Settings>.Some(item);
        }
        else
        {
          // Null is how F# represents None; the callers cannot tell whether the request, the
          // status check or the parse failed.
          fSharpOption = null;
        }
        // Every step above runs eagerly when Invoke is called, and Return only wraps the finished
        // value.
        return defaultAsyncBuilder.Return(fSharpOption);
      }
    }
    [Serializable]
    internal class UserPropertiesRequest : FSharpFunc<Unit, FSharpAsync<FSharpOption<Settings>>>
    {
      public DapiClient @this;

      public AuthDetails auth;

      public override FSharpAsync<FSharpOption<Settings>> Invoke(Unit unitVar)
      {
        this.@this.log.Trace("Getting user properties...");
        // The CSRF header is added to the client before the request is built. new Uri throws on a
        // malformed config.ty during Invoke, outside the Result chain. Bind hands the response to
        // SettingsResponseHandler once the GET completes.
        return ExtraTopLevelOperators.DefaultAsyncBuilder.Bind(IHttpClientEx.GetWithCookies(IHttpClientEx.WithCsrfHeader(this.@this.http, this.auth.sq), new Uri(this.@this.config.ty), AuthDetails.converToCookies(this.auth.sp, this.auth.sq)), new SettingsRequests.SettingsResponseHandler());
      }
    }
  }

  internal static class CurriedStringFunctions
  {
    /// <summary>
    /// Returns its input unchanged.
    /// </summary>
    [Serializable]
    internal class IdentityString : FSharpFunc<string, string>
    {
      internal IdentityString()
      {
      }

      public override string Invoke(string x)
      {
        return x;
      }
    }
    /// <summary>
    /// Forwards the last argument to the function captured after earlier arguments were applied.
    /// </summary>
    [Serializable]
    internal class ApplyCapturedStringFunc : FSharpFunc<string, string>
    {
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public FSharpFunc<string, string> Inner;

      internal ApplyCapturedStringFunc(FSharpFunc<string, string> inner)
      {
        this.Inner = inner;
      }

      public override string Invoke(string value)
      {
        return this.Inner.Invoke(value);
      }
    }
    /// <summary>
    /// Applies one argument to Inner and wraps the partial result. For example, with Inner f,
    /// Invoke("a") wraps f "a", and a later Invoke("b") returns f "a" "b".
    /// </summary>
    [Serializable]
    internal class ApplyCapturedCurriedFunc : FSharpFunc<string, FSharpFunc<string, string>>
    {
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public FSharpFunc<string, FSharpFunc<string, string>> Inner;

      internal ApplyCapturedCurriedFunc(FSharpFunc<string, FSharpFunc<string, string>> inner)
      {
        this.Inner = inner;
      }

      public override FSharpFunc<string, string> Invoke(string value)
      {
        FSharpFunc<string, string> fSharpFunc = this.Inner.Invoke(value);
        return new CurriedStringFunctions.ApplyCapturedStringFunc(fSharpFunc);
      }
    }
    /// <summary>
    /// Same pattern one level higher: three string arguments are applied one at a time, each step
    /// returning a new wrapper.
    /// </summary>
    [Serializable]
    internal class ApplyCapturedCurriedOuter : FSharpFunc<string, FSharpFunc<string, FSharpFunc<string, string>>>
    {
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public FSharpFunc<string, FSharpFunc<string, FSharpFunc<string, string>>> Inner;

      internal ApplyCapturedCurriedOuter(FSharpFunc<string, FSharpFunc<string, FSharpFunc<string, string>>> inner)
      {
        this.Inner = inner;
      }

      public override FSharpFunc<string, FSharpFunc<string, string>> Invoke(string value)
      {
        FSharpFunc<string, FSharpFunc<string, string>> fSharpFunc = this.Inner.Invoke(value);
        return new CurriedStringFunctions.ApplyCapturedCurriedFunc(fSharpFunc);
      }
    }
    /// <summary>
    /// Returns its input unchanged, like IdentityString.
    /// </summary>
    [Serializable]
    internal class ReturnInputString : FSharpFunc<string, string>
    {
      internal ReturnInputString()
      {
      }

      public override string Invoke(string x)
      {
        return x;
      }
    }
    /// <summary>
    /// Forwards the final argument to Inner, matching ApplyCapturedStringFunc.
    /// </summary>
    [Serializable]
    internal class ApplyCapturedStringFuncB : FSharpFunc<string, string>
    {
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public FSharpFunc<string, string> Inner;

      internal ApplyCapturedStringFuncB(FSharpFunc<string, string> inner)
      {
        this.Inner = inner;
      }

      public override string Invoke(string value)
      {
        return this.Inner.Invoke(value);
      }
    }
    /// <summary>
    /// Applies the first of two arguments and wraps the resulting function in
    /// ApplyCapturedStringFuncB.
    /// </summary>
    [Serializable]
    internal class ApplyCapturedCurriedStringFunc : FSharpFunc<string, FSharpFunc<string, string>>
    {
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public FSharpFunc<string, FSharpFunc<string, string>> Inner;

      internal ApplyCapturedCurriedStringFunc(FSharpFunc<string, FSharpFunc<string, string>> inner)
      {
        this.Inner = inner;
      }

      public override FSharpFunc<string, string> Invoke(string value)
      {
        FSharpFunc<string, string> fSharpFunc = this.Inner.Invoke(value);
        return new CurriedStringFunctions.ApplyCapturedStringFuncB(fSharpFunc);
      }
    }
  }
}
