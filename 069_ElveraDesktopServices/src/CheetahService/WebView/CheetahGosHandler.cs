/*
 * Bridges the Cheetah feature between the host and a WebView over GOS. Going out,
 * SendCheetahStartToWebView packs the selection, context, mode and theme into one start message
 * and sends it through the GOSCheetahClient without waiting. Coming in, the constructor registers
 * a GOSCheetahEventsService wrapping this instance under the host.cheetah target when a broker is
 * given. SetSelectionContext turns each request into a ReceiveSetSelectionContextFromWebViewEvent
 * raise, and Dispose releases the registration.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using Elvera.Common.Batteries.Events;
using Elvera.Common.Data;
using Elvera.Common.Logging;
using Elvera.Desktop.WebView.GosHandlers;
using Elvera.Domain.TextChecking.Models;
using Elvera.Gos.Sdk;
using Elvera.Utils.Disposable;
using Elvera.Desktop.WebView.Move.Broker;
using LanguageExt;

namespace Elvera.Desktop.Services.CheetahService.WebView {
  public class CheetahGosHandler : AbstractGosHandler, IDisposable, IGOSCheetahEvents {
    public event Event<Range, GOSCheetahEventsTypes.SelectionContextVisibility>? ReceiveSetSelectionContextFromWebViewEvent;

    private static readonly ILogger _logger = LoggingManager.GetLogger<CheetahGosHandler>();
    
    protected override ILogger Logger => _logger;
    public const string ProtocolVersion = "1.1.5";

    /// <summary>
    /// Target name under which this handler is registered with the object broker.
    /// </summary>
    private const string _protocolActionPrefix = "host.cheetah";
    /// <summary>
    /// Holds the broker registration so Dispose can undo it; it stays empty when no broker was
    /// given.
    /// </summary>
    private readonly DisposeBag _disposeBag = new();
    private readonly GOSCheetahClient _cheetahEventSender;

    public CheetahGosHandler(
      GOSCheetahClient cheetahEventSender, Option<GOSObjectBroker> maybeObjectBroker) {
      _cheetahEventSender = cheetahEventSender;
      // With no broker nothing is registered, so this instance takes no calls through a broker.
      maybeObjectBroker.Iter(
        objectBroker => {
          _disposeBag.Add(objectBroker.RegisterHandlerForTarget(
            _protocolActionPrefix, new GOSCheetahEventsService(this)));
        });
    }
    
    public void Dispose() => _disposeBag.Dispose();

    public void SendCheetahStartToWebView(
      Elvera.Domain.TextChecking.Cheetah.Models.CheetahEntryPoint entryPoint,
      Option<GOSCheetahTypes.AppActionDeeplink> appActionDeeplink,
      Range selectedRange,
      string selectedText,
      Option<IAdditionalTextContext> outerContext,
      GOSCheetahTypes.AssistantMode assistantMode,
      GOSCheetahTypes.RevisionModeView defaultRevisionModeView,
      bool flatUI,
      GOSCheetahTypes.LogoVersion logoVersion,
      bool partialPageModeEnabled,
      bool showPartialPageModeNotification) {
      // entryPointV1 falls back to Unknown when the helper says the entry point has no V1 form,
      // while entryPointV2 is always set; pushRewriteInfo is always None from here.
      var startInfo = new GOSCheetahTypes.CheetahStartInfo(
        entryPointV1: CheetahEntryPointHelper.ShouldSpecifyEntryPointV1(entryPoint)
          ? CheetahEntryPointHelper.ToGosCheetahEntryPointV1(entryPoint)
          : GOSCheetahTypes.CheetahEntryPoint.Unknown,
        entryPointV2: CheetahEntryPointHelper.ToGosCheetahEntryPointV2(entryPoint),
        deeplink: appActionDeeplink,
        range: new GOSSharedTypes.TextRange(selectedRange.Start, selectedRange.End),
        text: selectedText,
        outerContext: outerContext.ToGosAppletType(),
        pushRewriteInfo: Option<GOSCheetahTypes.CheetahPushRewriteInfo>.None,
        assistantMode: assistantMode,
        defaultRevisionModeView: defaultRevisionModeView,
        theme: new GOSCheetahTypes.Theme(flatUI, logoVersion),
        partialPageModeEnabled: partialPageModeEnabled,
        showPartialModeNotification: showPartialPageModeNotification);

      // The send is not awaited, so the caller never sees a failure; the continuation runs only on
      // a faulted task and just logs it.
      _cheetahEventSender
        .Start(startInfo)
        .ContinueWith(t => {
          LogGosSendingError(
            "Error encountered after sending Cheetah Start",
            "applet.cheetah.start",
            t);
        }, TaskContinuationOptions.OnlyOnFaulted);
    }

    public Task<GOSNothing> SetSelectionContext(GOSCheetahEventsTypes.SetSelectionContextRequest request) {
      // The log treats a null request as a parse failure; it is answered with a faulted task
      // rather than a throw.
      if (request == null) {
        _logger.Warn(
          $"{nameof(CheetahGosHandler)}.{nameof(SetSelectionContext)} - Unable to parse {nameof(GOSCheetahEventsTypes.SetSelectionContextRequest)}Request from WebView");

        return Task.FromException<GOSNothing>(new Exception("Couldn't parse this JSON"));
      }

      try {
        // With no subscribers this still succeeds; an exception from any subscriber is caught,
        // logged and returned as a faulted task instead of reaching the caller.
        ReceiveSetSelectionContextFromWebViewEvent?.Invoke(
          new Range(request.Range.Start, request.Range.End),
          request.Visibility);
        return Task.FromResult(GOSNothing.Nothing);
      } catch (Exception e) {
        _logger.Warn(
          $"{nameof(CheetahGosHandler)}.{nameof(SetSelectionContext)} - Error handling SetSelectionContextRequest from WebView",
          e);
        return Task.FromException<GOSNothing>(e);
      }
    }
  }
}
