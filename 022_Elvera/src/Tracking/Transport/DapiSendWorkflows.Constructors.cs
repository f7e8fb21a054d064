namespace Tracking.Transport {

using Elvera.Tracking.Dapi;

internal static partial class DapiSendWorkflows {

  internal partial class DapiEventSender {
    internal DapiEventSender(DapiTrackingClient @this) {
      this.@this = @this;
    }
  }

}

}
