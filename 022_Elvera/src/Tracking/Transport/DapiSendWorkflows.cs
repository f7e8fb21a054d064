/*
 * Closures that send DAPI events through the DapiTrackingClient held in each one's @this field.
 * HasEventsPredicate tests a batch for events. DapiBatchMapper turns a batch into a lazy sequence
 * of send tasks through DapiEventSender. DapiPostAction builds the POST for one event from the
 * client's JSON, cookie and URI conversion.
 */
namespace Tracking.Transport {

using Elvera.Http;
using Elvera.Tracking.Dapi;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;
using HttpResult = Elvera.Batteries.Errors.Result<Elvera.Http.HttpResp, System.Exception>;

internal static partial class DapiSendWorkflows {

  [Serializable]
  [StructLayout(LayoutKind.Auto, CharSet=CharSet.Auto)]
  [CompilationMapping(SourceConstructFlags.Closure)]
  internal sealed class HasEventsPredicate {
    internal bool Invoke(IList<DapiEvent> events) {
      return events.Count > 0;
    }
  }

  [Serializable]
  internal partial class DapiEventSender : FSharpFunc<DapiEvent, Task<HttpResult>> {
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public DapiTrackingClient @this;

    public override Task<HttpResult> Invoke(DapiEvent x) {
      FSharpAsync<HttpResult> sending = this.@this.send(x);
      // Passing null for both options means no task creation options and the default cancellation
      // token, so the send starts at once and cannot be cancelled from here.
      return FSharpAsync.StartAsTask<HttpResult>(sending, null, null);
    }
  }

  [Serializable]
  [StructLayout(LayoutKind.Auto, CharSet=CharSet.Auto)]
  [CompilationMapping(SourceConstructFlags.Closure)]
  internal sealed class DapiBatchMapper {
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public DapiTrackingClient @this;

    internal IEnumerable<Task<HttpResult>> Invoke(IList<DapiEvent> events) {
      // Seq.map is lazy, so no send starts until the sequence is enumerated, and enumerating it
      // twice starts every send twice.
      return SeqModule.Map<DapiEvent, Task<HttpResult>>(new DapiEventSender(this.@this), events);
    }
  }

  [Serializable]
  internal class DapiPostAction : FSharpFunc<Unit, FSharpAsync<HttpResult>> {
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public DapiTrackingClient @this;

    public DapiEvent x;

    public override FSharpAsync<HttpResult> Invoke(Unit unitVar) {
      // The tuple holds the JSON body, the cookie list and the URI, in that order. The POST also
      // passes an empty list ahead of the cookies, plus the client's timeout.
      Tuple<string, FSharpList<Tuple<string, string>>, Uri> request = this.@this.toJsonCookiesAndUri(x);
      Uri uri = request.Item3;
      string json = request.Item1;
      FSharpList<Tuple<string, string>> cookies = request.Item2;
      return IHttpClientEx.PostJson(this.@this.http, uri, FSharpList<Tuple<string, string>>.Empty, cookies, json, this.@this.timeout);
    }
  }

}

}
