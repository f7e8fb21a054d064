/*
 * Sends an applet termination message to the web view through a client built on the given message
 * handler, logs the send if it faults, and raises a local terminated event.
 */
using Elvera.Common.Batteries.Events;
using Elvera.Common.Logging;
using Elvera.Gos.Sdk;
using System.Threading.Tasks;

namespace Elvera.Desktop.WebView.GosHandlers
{
  public class AppletLifeCycleGosHandler : AbstractGosHandler
  {
    private static readonly ILogger _logger = LoggingManager.GetLogger<AppletLifeCycleGosHandler>();

    public event Event AppletTerminatedEvent;

    private readonly GOSAppletClient _gosAppletEventSender;

    public AppletLifeCycleGosHandler(IGOSMessageHandler webViewCommunicator)
    {
      _gosAppletEventSender = new GOSAppletClient(webViewCommunicator);
    }

    protected override ILogger Logger => _logger;

    public void SendAppletTerminateToWebView()
    {
      // The event below fires right after the send starts, without waiting for it to finish or
      // succeed.
      _gosAppletEventSender.Terminate(GOSNothing.Nothing)
        .ContinueWith(t => LogGosSendingError("Error encountered after sending Applet Terminate", "applet.lifecycle.terminate", t), TaskContinuationOptions.OnlyOnFaulted);

      AppletTerminatedEvent?.Invoke();
    }
  }
}
