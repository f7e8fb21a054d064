/*
 * Closures that post a JSON payload for a FelogClient and report the outcome through an optional
 * TaskCompletionSource. FelogSendStarter runs the client's send as a task. SendWithErrorHandling
 * wraps a delayed SendDataWorkflow in try-with: that workflow serializes and posts the data and
 * hands the HTTP result to SendResultHandler, and any thrown exception goes to SendErrorHandler.
 * The small completion closures are passed to Option.iter, so with no completion source every step
 * still logs but signals nothing.
 */
namespace Tracking.Transport {

using Elvera.Http;
using Elvera.Json;
using Elvera.Tracking.Felog;
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;
using HttpResult = Elvera.Batteries.Errors.Result<Elvera.Http.HttpResp, System.Exception>;
using SendCompletion = System.Threading.Tasks.TaskCompletionSource<System.Reactive.Unit>;

internal static partial class FelogSendWorkflows {

  [Serializable]
  [StructLayout(LayoutKind.Auto, CharSet=CharSet.Auto)]
  [CompilationMapping(SourceConstructFlags.Closure)]
  internal sealed class FelogSendStarter {
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public FelogClient @this;

    /// <summary>
    /// The tuple holds the target URI, the optional completion source and the payload, in that
    /// order. Null options give the default cancellation token.
    /// </summary>
    internal Task<Unit> Invoke(Tuple<Uri, FSharpOption<SendCompletion>, JsonObject> arg) {
      FSharpAsync<Unit> sending = this.@this.send(arg.Item1, arg.Item2, arg.Item3);
      return FSharpAsync.StartAsTask<Unit>(sending, null, null);
    }
  }

  /// <summary>
  /// Identity continuation for PrintFormatToStringThen, so the formatted failure text comes back
  /// unchanged for the log message.
  /// </summary>
  [Serializable]
  internal class LogFailureFormatter : FSharpFunc<string, string> {
    internal LogFailureFormatter() {
    }

    public override string Invoke(string x) {
      return Operators.Identity<string>(x);
    }
  }

  /// <summary>
  /// Same identity continuation, used when the failure text becomes an exception message rather
  /// than a log line.
  /// </summary>
  [Serializable]
  internal class ExceptionFailureFormatter : FSharpFunc<string, string> {
    internal ExceptionFailureFormatter() {
    }

    public override string Invoke(string x) {
      return Operators.Identity<string>(x);
    }
  }

  [Serializable]
  internal class FailSendNotifier : FSharpFunc<SendCompletion, Unit> {
    public HttpResult other;

    internal FailSendNotifier(HttpResult other) {
      this.other = other;
    }

    public override Unit Invoke(SendCompletion completion) {
      // %A prints the whole result structurally, so the message shows either the Ok response with
      // its status or the Error exception.
      var format = new PrintfFormat<FSharpFunc<HttpResult, string>, Unit, string, string, HttpResult>("Felog send FAIL: %A");
      string message = PrintfModule.PrintFormatToStringThen<string, FSharpFunc<HttpResult, string>>(new ExceptionFailureFormatter(), format).Invoke(other);
      // The waiting task faults with a new Exception that carries only that text, not the result
      // object.
      completion.SetException(new Exception(message));
      return null;
    }
  }

  [Serializable]
  internal class CompleteSignal : FSharpFunc<SendCompletion, Unit> {
    internal CompleteSignal() {
    }

    public override Unit Invoke(SendCompletion completion) {
      completion.SetResult(System.Reactive.Unit.Default);
      return null;
    }
  }

  [Serializable]
  internal partial class SendResultHandler : FSharpFunc<HttpResult, FSharpAsync<Unit>> {
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public FelogClient @this;

    public FSharpOption<SendCompletion> tcs;

    public string jsonString;

    public override FSharpAsync<Unit> Invoke(HttpResult result) {
      HttpResult.Ok ok = result as HttpResult.Ok;
      // Only an Ok result with status exactly 200 counts as success. For example, an Ok response
      // with status 204 and an Error result both take the failure path below.
      if (ok != null && (int) ok.Item.StatusCode == 200) {
        this.@this.log.Trace<string>("Felog send OK: {0}", jsonString);
        // Option.iter does nothing when tcs is None, so callers that pass no completion source
        // still get the log line.
        OptionModule.Iterate<SendCompletion>(new CompleteSignal(), tcs);
        return ExtraTopLevelOperators.DefaultAsyncBuilder.Zero();
      }

      var format = new PrintfFormat<FSharpFunc<HttpResult, string>, Unit, string, string, HttpResult>("Felog send FAIL: %A");
      this.@this.log.Debug<string>(PrintfModule.PrintFormatToStringThen<string, FSharpFunc<HttpResult, string>>(new LogFailureFormatter(), format).Invoke(result));
      OptionModule.Iterate<SendCompletion>(new FailSendNotifier(result), tcs);
      return ExtraTopLevelOperators.DefaultAsyncBuilder.Zero();
    }
  }

  [Serializable]
  internal partial class SendDataWorkflow : FSharpFunc<Unit, FSharpAsync<Unit>> {
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public FelogClient @this;

    public Uri uri;

    public FSharpOption<SendCompletion> tcs;

    public JsonObject data;

    public override FSharpAsync<Unit> Invoke(Unit unitVar) {
      JsonValue value;
      // A null payload is serialized and posted as the JSON literal null instead of failing.
      if (ReferenceEquals(data, null)) {
        value = JsonValue.Null;
      } else {
        value = JsonValue.NewObject(data);
      }

      string jsonString = JsonValue.serialize(value);
      // Bind runs SendResultHandler after the POST finishes and passes it the serialized text for
      // the success log.
      return ExtraTopLevelOperators.DefaultAsyncBuilder.Bind<HttpResult, Unit>(
        IHttpClientEx.PostJson(this.@this.httpClient, uri, FSharpList<Tuple<string, string>>.Empty, jsonString, this.@this.httpTimeout),
        new SendResultHandler(this.@this, tcs, jsonString));
    }
  }

  [Serializable]
  internal class FaultSignal : FSharpFunc<SendCompletion, Unit> {
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public Exception exception;

    internal FaultSignal(Exception exception) {
      this.exception = exception;
    }

    public override Unit Invoke(SendCompletion completion) {
      completion.SetException(exception);
      return null;
    }
  }

  [Serializable]
  internal partial class SendErrorHandler : FSharpFunc<Exception, FSharpAsync<Unit>> {
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public FelogClient @this;

    public FSharpOption<SendCompletion> tcs;

    public override FSharpAsync<Unit> Invoke(Exception exception) {
      // The completion source receives the original exception here, not a formatted message.
      this.@this.log.DebugException("Failed to send Felog data", exception);
      OptionModule.Iterate<SendCompletion>(new FaultSignal(exception), tcs);
      return ExtraTopLevelOperators.DefaultAsyncBuilder.Zero();
    }
  }

  [Serializable]
  internal class SendWithErrorHandling : FSharpFunc<Unit, FSharpAsync<Unit>> {
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public FelogClient @this;

    public Uri uri;

    public FSharpOption<SendCompletion> tcs;

    public JsonObject data;

    public override FSharpAsync<Unit> Invoke(Unit unitVar) {
      // Delay defers serialization and the POST until the async runs, so any exception they raise
      // occurs inside TryWith and reaches SendErrorHandler instead of escaping from this Invoke.
      FSharpAsync<Unit> body = ExtraTopLevelOperators.DefaultAsyncBuilder.Delay<Unit>(new SendDataWorkflow(this.@this, uri, tcs, data));
      return ExtraTopLevelOperators.DefaultAsyncBuilder.TryWith<Unit>(body, new SendErrorHandler(this.@this, tcs));
    }
  }

}

}
