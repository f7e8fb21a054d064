namespace Tracking.Transport {

using System;
using Elvera.Json;
using Elvera.Tracking.Felog;
using Microsoft.FSharp.Core;
using SendCompletion = System.Threading.Tasks.TaskCompletionSource<System.Reactive.Unit>;

internal static partial class FelogSendWorkflows {

  internal partial class SendResultHandler {
    internal SendResultHandler(FelogClient @this, FSharpOption<SendCompletion> tcs, string jsonString) {
      this.@this = @this;
      this.tcs = tcs;
      this.jsonString = jsonString;
    }
  }

  internal partial class SendDataWorkflow {
    internal SendDataWorkflow(FelogClient @this, Uri uri, FSharpOption<SendCompletion> tcs, JsonObject data) {
      this.@this = @this;
      this.uri = uri;
      this.tcs = tcs;
      this.data = data;
    }
  }

  internal partial class SendErrorHandler {
    internal SendErrorHandler(FelogClient @this, FSharpOption<SendCompletion> tcs) {
      this.@this = @this;
      this.tcs = tcs;
    }
  }

}

}
