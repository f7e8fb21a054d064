/*
 * Runs the overlay state in which the generative assistant card is open, either as a native card
 * view model or, when the web-view feature flag is on and an injector is available, as a hosted
 * web view. The constructor always builds the native card view model. In web-view mode it also
 * creates protocol handlers on the shared gondola communicator and subscribes to their request
 * events. Web-view requests such as apply delta, document state, capabilities, image paste,
 * dialect and selection context are answered through the same handler, echoing the request's
 * message id. Subscriptions are paired with unsubscribe disposables in one dispose bag, which is
 * disposed when the state is left. Close, G button and assistant button actions hand control to
 * the inline or assistant state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using System.Windows;
using Elvera.Common.Reactive;
using Elvera.Common.Reactive.Wrappers;
using Elvera.Desktop.Attachment.Focus;
using Elvera.Desktop.Calibration;
using Elvera.Desktop.Common.Abtest;
using Elvera.Desktop.Core;
using Elvera.Desktop.Core.InProductOnboarding;
using Elvera.Desktop.Core.Onboarding;
using Elvera.Desktop.Gnar;
using Elvera.Desktop.Main.Alerts;
using Elvera.Desktop.Main.Controllers.Cheetah;
using Elvera.Desktop.Main.UserInterface;
using Elvera.Desktop.Main.UserInterface.AlertsList;
using Elvera.Desktop.Main.UserInterface.Assistant;
using Elvera.Desktop.Main.UserInterface.Assistant.Enums;
using Elvera.Desktop.Main.UserInterface.Cursor;
using Elvera.Desktop.Main.UserInterface.Hidden;
using Elvera.Desktop.Main.UserInterface.Hidden.Enums;
using Elvera.Desktop.Main.UserInterface.Hidden.EventArgs;
using Elvera.Desktop.Main.UserInterface.Hidden.ViewModels;
using Elvera.Desktop.Main.UserInterface.IconMenu;
using Elvera.Desktop.Main.UserInterface.VisualNotifications.Closable;
using Elvera.Desktop.Main.UserInterface.VisualNotifications.Closable.ViewModels;
using Elvera.Desktop.Main.Utils;
using Elvera.Desktop.Services.BackendEnvironment;
using Elvera.Desktop.Services.Browser;
using Elvera.Desktop.Services.CheetahService.WebView;
using Elvera.Desktop.Services.EnvironmentService;
using Elvera.Desktop.Services.EnvironmentService.Enums;
using Elvera.Desktop.Services.Kh;
using Elvera.Desktop.Services.Kh.Models;
using Elvera.Desktop.Threading;
using Elvera.Desktop.UserInterface.Onboarding.Operations.WebView.Operations;
using Elvera.Desktop.WebView.Attachment;
using Elvera.Desktop.WebView.Gondola;
using Elvera.Desktop.WebView.Initialization;
using Elvera.Desktop.WebView.Interfaces;
using Elvera.Desktop.WebView.ProtocolHandlers;
using Elvera.Domain.Application.Analytics.Business.Metrics.Session;
using Elvera.Domain.Application.Interactor.DomainObjects.Equalities;
using Elvera.Domain.Application.View.Cheetah;
using Elvera.Domain.Models.Application.Config.Settings;
using Elvera.Domain.Models.Suggestions;
using Elvera.Domain.SDUI;
using Elvera.Domain.Services.Providers;
using Elvera.Domain.TextChecking;
using Elvera.Domain.TextChecking.Cheetah;
using Elvera.Domain.TextChecking.Cheetah.Models;
using Elvera.Domain.TextChecking.Editor;
using Elvera.Domain.TextChecking.Suggestions;
using Elvera.Domain.TextChecking.Suggestions.Feedback;
using Elvera.Services.CoreApi.Enums;
using Elvera.UI.Classic.Cheetah;
using Elvera.UI.Classic.Cheetah.InProductOnboarding;
using Elvera.UI.Classic.Cheetah.WebView;
using Elvera.UI.Classic.Common.SDUI;
using Elvera.UI.Classic.Feedback;
using Elvera.UI.Classic.RevisionPopup.ViewModels;
using Elvera.UI.SDUI.ViewModel.Base;
using Elvera.UI.SDUI.ViewModel.Loading;
using Elvera.UI.SDUI.ViewModel.StatusView;
using Elvera.Utils;
using Elvera.Utils.Disposable;
using Elvera.Utils.PInvoke;
using LanguageExt;
using PInvoke;
using static LanguageExt.Prelude;
using Range = Elvera.Common.Data.Range;

namespace Elvera.Desktop.Main.Controllers.OverlayMode.States;

internal partial class StateCheetahExperimental : State
{
    /// <summary>
    /// Shared overlay context. It supplies the feature flags, metric tracker, alerts, active
    /// checking context and assistant window used throughout this state.
    /// </summary>
    private readonly OverlayModeContext _context;
    /// <summary>
    /// Collects the child view models, protocol handlers and unsubscribe actions created by this
    /// state. It is disposed in both OnStateLeave and Dispose, which ends every subscription
    /// registered here.
    /// </summary>
    private readonly DisposeBag _disposeBag = DisposeBag.Empty;

    private readonly CheetahEntryPoint _entryPoint;
    private readonly AssistantShowSource _showSource;
    /// <summary>
    /// Holds a value only if the inline pin visibility flag was on at construction. OnStateLeave
    /// stops the controller when one is present.
    /// </summary>
    private readonly Option<ICheetahPinsController> _cheetahPinsController;
    private readonly CheetahControllersContext _cheetahContext;
    private readonly WebHelper _webHelper;

    /// <summary>
    /// These web-view fields are assigned only inside the constructor's web-view branch and stay
    /// null otherwise. Handlers that dereference them directly are subscribed in that same branch.
    /// HideCheetahCard, OnSelectionChanged and OnTextChanged use null-conditional calls because
    /// they also run in native mode.
    /// </summary>
    private LifeCycleWebViewProtocolHandler? _lifeCycleWebViewProtocolHandler;
    private CheetahAssistantCardViewModel? _cheetahCardViewModel;
    private GondolaWebViewCommunicator? _gondolaWebViewCommunicator;
    private CheetahWebViewViewModel? _cheetahWebViewViewModel;
    private CapiSocketWebViewProtocolHandler? _capiSocketWebViewProtocolHandler;
    private CheetahMessageWebViewProtocolHandler? _cheetahMessageWebViewProtocolHandler;
    private EditSessionWebViewProtocolHandler? _editSessionWebViewProtocolHandler;
    private UserAccountWebViewProtocolHandler? _userAccountMessageHandler;
    private AssistantWebViewDragger? _assistantWebViewDragger;
    /// <summary>
    /// Queried by OnGetCapabilitiesFromWebView with the focused element's moniker and domain.
    /// </summary>
    private CapabilitiesProvider? _capabilitiesProvider;

    /// <summary>
    /// Becomes true once OnInitFromWebView has sent the start message. OnSessionContextChanged
    /// checks it, so a connected notification never reaches the web view before the start message.
    /// </summary>
    private bool _webViewSentInit;
    /// <summary>
    /// Read once at construction. When true, resize requests from the web view set the width as
    /// well as the height.
    /// </summary>
    private bool _webviewScaling;

    public StateCheetahExperimental(OverlayModeContext context, CheetahEntryPoint entryPoint, AssistantShowSource showSource)
    {
        _context = context;
        _cheetahContext = context.CheetahControllersContext;

        _entryPoint = entryPoint;
        _showSource = showSource;

        // The pins controller is wrapped in an Option, so later calls such as Stop become no-ops
        // when the inline pin feature was off.
        _cheetahPinsController = _context.FeatureAvailabilityProvider.IsCheetahInlinePinVisible ? Some(_cheetahContext.CheetahPinsController) : None;

        // Opens links in the user's preferred browser. It is shared by the usage view model and
        // the learn-more link.
        _webHelper = new WebHelper(_context.CommonSettingsProvider.PreferredBrowser);

        // Always runs, whatever the web-view flag says. The native card handlers and
        // CreateVoiceCardViewModel depend on _cheetahCardViewModel being set.
        CreateCheetahCardViewModel();

        _webviewScaling = _context.FeatureAvailabilityProvider.IsWebViewScalingEnabled;
        // Records which entry point opened this state, once per state instance.
        UXInteractionTracker.TrackEntryPointClicked(entryPoint);

        // Bind keeps the injector only when the flag is on, and Iter runs the setup only for Some.
        // If either the flag is off or no injector exists, the web-view fields stay null and
        // IsWebViewCheetah is false.
        bool webViewOn = context.FeatureAvailabilityProvider.IsWebViewElveraGoEnabled;
        _context.GGOWebViewInjector
            .Bind(injector => webViewOn ? Some(injector) : default)
            .Iter(webViewInjector =>
            {
                GondolaWebViewAttachment webViewAttachment = _cheetahContext.GondolaWebViewAttachment;
                // Attachment events are forwarded as commands to the web-view view model, and they
                // are detached again by the disposable registered further down.
                webViewAttachment.ErrorOccured += OnWebViewAttachmentError;
                webViewAttachment.NavigationStarted += OnWebViewAttachmentNavigationStarted;
                webViewAttachment.DomContentLoaded += OnWebViewAttachmentDomContentLoaded;

                // The lifecycle handler and communicator come from the shared attachment rather
                // than being created here. Every handler built below sends and receives through
                // this communicator.
                _lifeCycleWebViewProtocolHandler = webViewAttachment.LifeCycleWebViewProtocolHandler;
                _gondolaWebViewCommunicator = webViewAttachment.GondolaWebViewCommunicator;
                _assistantWebViewDragger = new AssistantWebViewDragger(context.Dispatcher);
                _disposeBag.Add(_assistantWebViewDragger);

                // When the session changes after init, the connected notification is sent again
                // with the new session id.
                _context.ActiveCheckingContext.SessionContextChanged += OnSessionContextChanged;

                // Alert sync for the web view: this handler is fed the alert suggestions and the
                // selected alert id, and AlertsHandler connects it to alerts, highlights and the
                // focused element.
                var alertsProtocolHandler = new AlertsWebViewProtocolHandler(_gondolaWebViewCommunicator, _context.Alerts.Suggestions, _context.Alerts.SelectedAlertId);
                _disposeBag.Add(alertsProtocolHandler);

                var alertsHandler = new AlertsHandler(alertsProtocolHandler, context.Alerts, context.Highlights, context.HighlightsProvider, context.ElementFocusInfo);
                _disposeBag.Add(alertsHandler);

                _capabilitiesProvider = new CapabilitiesProvider();

                // Both delegates read ManualTextSanitizerSource each time they run instead of
                // capturing one sanitizer. As a result, text is sanitized by whichever sanitizer
                // is current when the message passes through.
                _capiSocketWebViewProtocolHandler = new CapiSocketWebViewProtocolHandler(_gondolaWebViewCommunicator, new CapiSocketWebViewProtocolHandler.WebViewTextSanitizer(
                    text => CheetahViewModel.ManualTextSanitizerSource.Invoke().Sanitize(text),
                    text => CheetahViewModel.ManualTextSanitizerSource.Invoke().Unsanitize(text)));
                _disposeBag.Add(_capiSocketWebViewProtocolHandler);

                _cheetahMessageWebViewProtocolHandler = new CheetahMessageWebViewProtocolHandler(_gondolaWebViewCommunicator);
                _disposeBag.Add(_cheetahMessageWebViewProtocolHandler);

                _editSessionWebViewProtocolHandler = new EditSessionWebViewProtocolHandler(_gondolaWebViewCommunicator, _context.WorkerThreadFactory);
                _disposeBag.Add(_editSessionWebViewProtocolHandler);
                // HTTP requests from the web view go through the context's web-view HTTP client,
                // with the backend environment resolved through a newly created environment
                // provider.
                var httpClientProtocolHandler = new HttpClientWebViewProtocolHandler(_gondolaWebViewCommunicator, _context.WebViewHttpClient, new BackendEnvironmentService(new EnvironmentProvider()));
                _disposeBag.Add(httpClientProtocolHandler);
                // The dialect string, user info and the institution's dialect lock are passed in
                // once at creation. Later dialect changes arrive through OnSetDialectFromWebView.
                _userAccountMessageHandler = new UserAccountWebViewProtocolHandler(_gondolaWebViewCommunicator, _context.AuthManager.UserInfo, _context.AuthManager.InstitutionInfo, _context.DialectViewModel.Dialect.ToCapiDialectString(), _context.CapiSettingsProvider.IsDialectLockedByInstitution);
                _disposeBag.Add(_userAccountMessageHandler);
                var sduiProtocolHandler = new SduiWebViewProtocolHandler(_gondolaWebViewCommunicator, _context.SDUIViewModel.Components);
                _disposeBag.Add(sduiProtocolHandler);

                // Subscribe and send-message requests from the web view are forwarded to the
                // assistant view model by OnSubscribeFromWebView and OnSendMessageFromWebView.
                _capiSocketWebViewProtocolHandler.ReceiveSubscribeFromWebViewEvent += OnSubscribeFromWebView;
                _capiSocketWebViewProtocolHandler.ReceiveSendMessageFromWebViewEvent += OnSendMessageFromWebView;

                // When the view model reports that a web-view message was sent on, the web view
                // receives a reply pairing its own message id with the backend message id. This
                // lets it match the response to its request.
                _disposeBag.Add(CheetahViewModel.MessageFromWebViewSent.SubscribeX(messageIds =>
                {
                    _capiSocketWebViewProtocolHandler.RespondToSendMessage(messageIds.WebViewMessageId, messageIds.CapiMessageId);
                }));

                // Edit-session requests. Most of these handlers check the edit-session flag
                // themselves and reply with a failure when it is off.
                _editSessionWebViewProtocolHandler.ReceiveGetCapabilitiesFromWebViewEvent += OnGetCapabilitiesFromWebView;
                _editSessionWebViewProtocolHandler.ReceiveApplyDeltaFromWebViewEvent += OnApplyDeltaFromWebView;
                _editSessionWebViewProtocolHandler.ReceiveGetDocumentStateFromWebViewEvent += OnGetDocumentStateFromWebView;
                _editSessionWebViewProtocolHandler.ReceiveInsertAtCaretFromWebViewEvent += OnInsertAtCaretFromWebView;
                _editSessionWebViewProtocolHandler.ReceiveInsertTextFromWebViewEvent += OnInsertGeneratedStringFromWebView;
                _editSessionWebViewProtocolHandler.ReceivePasteImageFromWebViewEvent += OnPasteImageFromWebView;

                // Lifecycle events. Init and resize size the frame, close leaves the state,
                // visually ready focuses the web view, drag moves the window, and the settings
                // trigger opens the options menu.
                _lifeCycleWebViewProtocolHandler.ReceiveResizeFrameRequestFromWebViewEvent += OnResizeFrameFromWebView;
                _lifeCycleWebViewProtocolHandler.ReceiveInitFromWebViewEvent += OnInitFromWebView;
                _lifeCycleWebViewProtocolHandler.ReceiveRequestCloseFromWebViewEvent += OnCloseCheetahFromWebView;
                _lifeCycleWebViewProtocolHandler.ReceiveVisuallyReadyFromWebViewEvent += OnVisuallyReadyFromWebView;
                _lifeCycleWebViewProtocolHandler.StartDragEvent += OnStartDragFromWebView;
                _lifeCycleWebViewProtocolHandler.TriggerSettingsMenuEvent += OnTriggerSettingsMenuFromWebView;
                _userAccountMessageHandler.ReceiveSetDialectFromWebViewEvent += OnSetDialectFromWebView;

                _cheetahMessageWebViewProtocolHandler.ReceiveSetSelectionContextFromWebViewEvent += OnSetSelectionContextFromWeb;

                // Detaches every handler added above from the attachment and the protocol
                // handlers. The attachment comes from the shared context, so without this step its
                // events would keep calling into a state that has already been left.
                _disposeBag.Add(Disposable.Create(() =>
                {
                    _context.ActiveCheckingContext.SessionContextChanged -= OnSessionContextChanged;

                    webViewAttachment.ErrorOccured -= OnWebViewAttachmentError;
                    webViewAttachment.NavigationStarted -= OnWebViewAttachmentNavigationStarted;
                    webViewAttachment.DomContentLoaded -= OnWebViewAttachmentDomContentLoaded;

                    _capiSocketWebViewProtocolHandler.ReceiveSubscribeFromWebViewEvent -= OnSubscribeFromWebView;
                    _capiSocketWebViewProtocolHandler.ReceiveSendMessageFromWebViewEvent -= OnSendMessageFromWebView;

                    _editSessionWebViewProtocolHandler.ReceiveApplyDeltaFromWebViewEvent -= OnApplyDeltaFromWebView;
                    _editSessionWebViewProtocolHandler.ReceiveGetCapabilitiesFromWebViewEvent -= OnGetCapabilitiesFromWebView;
                    _editSessionWebViewProtocolHandler.ReceiveGetDocumentStateFromWebViewEvent -= OnGetDocumentStateFromWebView;
                    _editSessionWebViewProtocolHandler.ReceiveInsertAtCaretFromWebViewEvent -= OnInsertAtCaretFromWebView;
                    _editSessionWebViewProtocolHandler.ReceiveInsertTextFromWebViewEvent -= OnInsertGeneratedStringFromWebView;
                    _editSessionWebViewProtocolHandler.ReceivePasteImageFromWebViewEvent -= OnPasteImageFromWebView;


                    _lifeCycleWebViewProtocolHandler.ReceiveResizeFrameRequestFromWebViewEvent -= OnResizeFrameFromWebView;
                    _lifeCycleWebViewProtocolHandler.ReceiveInitFromWebViewEvent -= OnInitFromWebView;
                    _lifeCycleWebViewProtocolHandler.ReceiveRequestCloseFromWebViewEvent -= OnCloseCheetahFromWebView;
                    _lifeCycleWebViewProtocolHandler.ReceiveVisuallyReadyFromWebViewEvent -= OnVisuallyReadyFromWebView;
                    _lifeCycleWebViewProtocolHandler.StartDragEvent -= OnStartDragFromWebView;
                    _lifeCycleWebViewProtocolHandler.TriggerSettingsMenuEvent -= OnTriggerSettingsMenuFromWebView;
                    _userAccountMessageHandler.ReceiveSetDialectFromWebViewEvent -= OnSetDialectFromWebView;

                    _cheetahMessageWebViewProtocolHandler.ReceiveSetSelectionContextFromWebViewEvent -= OnSetSelectionContextFromWeb;
                }));

                // The web-view view model is created last, using the injector, communicator,
                // dragger, metric tracker, options view model and applet URL. Its existence is
                // what IsWebViewCheetah tests.
                _cheetahWebViewViewModel = new CheetahWebViewViewModel(webViewInjector, _cheetahContext.CheetahLocalSettingsProvider,
                    _gondolaWebViewCommunicator, _assistantWebViewDragger, context.CheetahControllersContext.WebViewPerformanceMetricTracker,
                    context.WebHelper, context.OptionsViewModelProvider.OptionsViewModel(true, true, false, false, false),
                    context.CheetahControllersContext.WebViewAppletUrlProvider.AppletUrl,
                    context.FeatureAvailabilityProvider.IsGButtonMergedEnabled);
                // The attachment may have failed before this state existed. In that case the
                // stored error is replayed into the view model, and the size and ready replays
                // below are skipped.
                if (webViewAttachment.LifeCycleState.Error)
                {
                    OnWebViewAttachmentError(webViewAttachment.LatestErrorInfo);
                    return;
                }

                // If the attachment already knows a size from an earlier load, it is replayed as
                // an init. This sizes the frame and sends the start and connected messages without
                // waiting for a fresh init from the web view.
                webViewAttachment.LifeCycleState.Size.Iter(s => OnInitFromWebView((int)s.Height, (int)s.Width));

                // The visually-ready signal is replayed for the same reason, so focus moves to an
                // already-loaded web view.
                if (webViewAttachment.LifeCycleState.VisuallyReady)
                    OnVisuallyReadyFromWebView();
            });
    }

    /// <summary>
    /// True only when the web-view branch of the constructor ran to the point where the view model
    /// is assigned. It decides how events are detached and which UI type is reported.
    /// </summary>
    private bool IsWebViewCheetah => _cheetahWebViewViewModel != null;

    /// <summary>
    /// Both properties resolve through the view model initializer on every access, so they follow
    /// whatever view model it currently holds.
    /// </summary>
    private ICheetahUXInteractionTracker UXInteractionTracker => CheetahViewModel.UXInteractionTracker;
    private ICheetahViewModel CheetahViewModel => _cheetahContext.CheetahViewModelInitializer.CheetahViewModel;

    public void Dispose() => _disposeBag.Dispose();

    /// <summary>
    /// Ends the business metric session and restores alert visibility according to the merged G
    /// button flag. It then stops pins, hides the card, which also terminates the web-view applet,
    /// and detaches the card events for the active mode. Disposing the bag last removes all
    /// remaining subscriptions and child objects.
    /// </summary>
    public override void OnStateLeave()
    {
        _context.BusinessMetricTracker.CheetahEnd();
        // With the merged G button, muted alerts are hidden again. Otherwise every alert is shown
        // again.
        if (_context.FeatureAvailabilityProvider.IsGButtonMergedEnabled)
        {
            _context.Alerts.HideMutedAlerts();
        }
        else
        {
            _context.Alerts.ShowAllAlerts();
        }

        _cheetahPinsController.Iter(controller => controller.Stop());
        HideCheetahCard();

        // In web-view mode only the card-clicked event of the web-view view model is detached. In
        // native mode the native card's generation, voice, action and result events are detached.
        if (IsWebViewCheetah)
        {
            _cheetahWebViewViewModel.CardClicked -= OnCheetahCardClicked;
        }
        else
        {
            _cheetahCardViewModel.InsertGeneratedText -= OnInsertGeneratedText;
            _cheetahCardViewModel.RequestGenerateText -= OnRequestGenerateText;
            _cheetahCardViewModel.StopGenerateText -= OnStopGenerateText;
            _cheetahCardViewModel.CheetahInputFieldClicked -= OnCheetahCardClicked;
            _cheetahCardViewModel.SendVoice -= OnSendVoice;
            _cheetahCardViewModel.SuggestedActionClicked -= OnSuggestedActionClicked;
            _cheetahCardViewModel.RephraseActionClicked -= OnRephraseClicked;
            _cheetahCardViewModel.SuggestedActionsShown -= OnSuggestedActionsShown;
            _cheetahCardViewModel.ResultsShown -= OnResultsWithSuggestedActionsShown;
        }

        _disposeBag.Dispose();
    }

    public override State OnSelectionChanged()
    {
        // Tells the web view that the selection changed. This happens only with the edit-session
        // flag on, and only when a handler exists, meaning web-view mode. The state itself does
        // not change.
        if (_context.FeatureAvailabilityProvider.IsWebViewEditSessionEnabled) _editSessionWebViewProtocolHandler?.NotifySelectionUpdated();
        return this;
    }

    public override State OnTextChanged(VersionableText text)
    {
        // The same check and null-conditional call as for selection changes, this time for text
        // updates.
        if (_context.FeatureAvailabilityProvider.IsWebViewEditSessionEnabled) _editSessionWebViewProtocolHandler?.NotifyTextUpdated();
        return this;
    }

    /// <summary>
    /// The G button switches from this state to the assistant state built by AssistantStateFactory.
    /// </summary>
    public override State OnGButtonClick() => AssistantStateFactory.CreateStateAssistant(_context);

    public override State OnCheetahButtonClick()
    {
        // Closing through the assistant button records the assistant as hidden with the current UI
        // type before returning to the inline state.
        UiTypeExtended uiType = GetCheetahUITypeExtended();
        _context.BusinessMetricTracker.AssistantHidden(Source.Cheetah, uiType);

        return new StateInline(_context);
    }

    public override void OnTransitionTo(State nextState)
    {
        // Moves focus back to the edited element's window on every transition except the one into
        // the final state.
        if (nextState is not StateFinal)
            User32.SetForegroundWindow(_context.ElementFocusInfo.ElementWindow);
    }

    public override State OnAlertClicked(RenderableAlert alert)
    {
        // Marks the clicked alert as current and stays in this state.
        _context.Alerts.SetCurrentAlert(alert);
        return this;
    }

    private void OnStopGenerateText() => CheetahViewModel.StopTextGeneration();

    /// <summary>
    /// Builds the usage view model, wraps it in the header view model, and passes both into the
    /// card view model. Each event subscription is paired with an unsubscribe disposable in the
    /// bag.
    /// </summary>
    private void CreateCheetahCardViewModel()
    {
        IObservableProperty<Option<CheetahUsage>> cheetahUsage = CheetahViewModel.CheetahUsage;
        var usageViewModel =
            new CheetahUsageViewModel(_webHelper, _context.AuthManager.UserInfo.IsPremium, _context.BusinessMetricTracker, cheetahUsage,
                _context.ActiveCheckingContext.SessionContext.Map(context => context.SessionId.Value));
        _disposeBag.Add(usageViewModel);

        var headerViewModel = new CheetahHeaderViewModel(usageViewModel, UXInteractionTracker);
        headerViewModel.CloseAssistantTriggered += CloseAssistantTriggered;
        headerViewModel.EditVoiceFromHeaderClicked += OnEditVoiceFromHeaderClicked;
        headerViewModel.BackButtonClicked += OnBackButtonClicked;
        _disposeBag.Add(Disposable.Create(() =>
        {
            headerViewModel.CloseAssistantTriggered -= CloseAssistantTriggered;
            headerViewModel.EditVoiceFromHeaderClicked -= OnEditVoiceFromHeaderClicked;
            headerViewModel.BackButtonClicked -= OnBackButtonClicked;
        }));

        // Selected text is derived from the current text and selection, and is None when there is
        // no selection.
        Option<string> selectedText =
            _context.ActiveCheckingContext.CurrentText.Value.SelectedText(_context.ActiveCheckingContext.CurrentSelection);

        _cheetahCardViewModel = new CheetahAssistantCardViewModel(headerViewModel, _context.AssetManager,
            _context.Dispatcher, _entryPoint, selectedText, CheetahViewModel.ErrorStream,
            cheetahUsage, _context.DialectViewModel, _context.FeatureAvailabilityProvider);
        _disposeBag.Add(_cheetahCardViewModel);

        _cheetahCardViewModel.EditVoiceFromBannerClicked += OnEditVoiceFromBannerClicked;
        _cheetahCardViewModel.ProvideFeedbackClicked += OnProvideFeedbackClicked;
        _cheetahCardViewModel.ReportOffensiveClicked += OnReportOffensiveClicked;
        _cheetahCardViewModel.LearnMoreLinkClicked += OnLearnMoreLinkClicked;
        // The card's banner, feedback, offensive-report and learn-more events are detached through
        // the bag. The generation and action events are handled in OnStateLeave instead.
        _disposeBag.Add(Disposable.Create(() =>
        {
            _cheetahCardViewModel.EditVoiceFromBannerClicked -= OnEditVoiceFromBannerClicked;
            _cheetahCardViewModel.ProvideFeedbackClicked -= OnProvideFeedbackClicked;
            _cheetahCardViewModel.ReportOffensiveClicked -= OnReportOffensiveClicked;
            _cheetahCardViewModel.LearnMoreLinkClicked -= OnLearnMoreLinkClicked;
        }));
    }

    /// <summary>
    /// Creates a fresh voice header on each call, with its own close subscriptions registered in
    /// the bag. The card view model then builds the voice card around it.
    /// </summary>
    private CheetahVoiceCardViewModel CreateVoiceCardViewModel()
    {
        var headerViewModel = new CheetahVoiceHeaderViewModel();
        headerViewModel.CloseAssistantClicked += CloseAssistantTriggered;
        headerViewModel.CloseVoiceClicked += OnCloseVoiceClicked;
        _disposeBag.Add(Disposable.Create(() =>
        {
            headerViewModel.CloseAssistantClicked -= CloseAssistantTriggered;
            headerViewModel.CloseVoiceClicked -= OnCloseVoiceClicked;
        }));

        return _cheetahCardViewModel.CreateCheetahVoiceCardViewModel(headerViewModel);
    }

    /// <summary>
    /// A click on the card activates the assistant window.
    /// </summary>
    private void OnCheetahCardClicked() => _context.AssistantWindow.MakeActive();

    /// <summary>
    /// Records the close interaction and a close-click metric. The trigger is mapped to the
    /// hidden-metric source: header and svg each log AssistantHidden, while Other logs nothing
    /// more. An unrecognised trigger value throws before any transition happens.
    /// </summary>
    private void CloseAssistantTriggered(CheetahCloseAssistantTrigger trigger)
    {
        UXInteractionTracker.TrackClose();

        UiTypeExtended uiTypeExtended = GetCheetahUITypeExtended();
        _context.BusinessMetricTracker.CloseAssistantClick(uiTypeExtended);
        switch (trigger)
        {
            case CheetahCloseAssistantTrigger.Header:
                _context.BusinessMetricTracker.AssistantHidden(Source.Header, uiTypeExtended);
                break;
            case CheetahCloseAssistantTrigger.Svg:
                _context.BusinessMetricTracker.AssistantHidden(Source.Svg, uiTypeExtended);
                break;
            case CheetahCloseAssistantTrigger.Other:
                break;
            default:
                throw new ArgumentOutOfRangeException(nameof(trigger), trigger, null);
        }

        // The state machine receives a factory that produces the inline state.
        Transition(_ => new StateInline(_context));
    }

    /// <summary>
    /// A close request from the web view is logged with the window-closed source and then leads to
    /// the inline state.
    /// </summary>
    private void OnCloseCheetahFromWebView()
    {
        UiTypeExtended uiTypeExtended = GetCheetahUITypeExtended();
        _context.BusinessMetricTracker.AssistantHidden(Source.WindowClosed, uiTypeExtended);

        Transition(_ => new StateInline(_context));
    }

    /// <summary>
    /// Once the web view reports that it is visually ready, the view model is notified and keyboard
    /// focus is moved into the web view.
    /// </summary>
    private void OnVisuallyReadyFromWebView()
    {
        _cheetahWebViewViewModel.OnVisuallyReadyFromWebView();
        _gondolaWebViewCommunicator.FocusWebview();
    }


    /// <summary>
    /// Leaving the voice card skips voice editing and puts the main card back as the assistant
    /// content.
    /// </summary>
    private void OnCloseVoiceClicked()
    {
        UXInteractionTracker.TrackVoiceSkip();
        _context.AssistantWindowViewModel.AssistantContent = _cheetahCardViewModel;
    }

    private void OnEditVoiceFromBannerClicked()
    {
        UXInteractionTracker.TrackVoiceOpenFromBanner();
        ShowEditVoiceDialog();
    }

    private void OnEditVoiceFromHeaderClicked()
    {
        UXInteractionTracker.TrackVoiceOpen();
        ShowEditVoiceDialog();
    }

    /// <summary>
    /// Opening the voice editor replaces the assistant content with a newly created voice card.
    /// Closing or sending the voice puts _cheetahCardViewModel back.
    /// </summary>
    private void ShowEditVoiceDialog() =>
        _context.AssistantWindowViewModel.AssistantContent = CreateVoiceCardViewModel();

    /// <summary>
    /// The chosen voice is sent to the view model first, and then the main card is restored.
    /// </summary>
    private void OnSendVoice(Domain.TextChecking.Cheetah.Models.Voice voice)
    {
        CheetahViewModel.SendVoice(voice);
        _context.AssistantWindowViewModel.AssistantContent = _cheetahCardViewModel;
    }

    /// <summary>
    /// Feedback is opened with the focused element's info so the report carries that context.
    /// </summary>
    private void OnProvideFeedbackClicked(UserFeedbackSource feedbackSource) =>
        _context.FeedbackController.ShowFeedback(Some(_context.ElementFocusInfo.Info), feedbackSource);

    private void OnReportOffensiveClicked(string contextId) => UXInteractionTracker.TrackOffensive(contextId);

    private void OnBackButtonClicked() => _cheetahCardViewModel.OnNavigateBackFromFollowUp();

    /// <summary>
    /// The card is hidden before the learn-more page opens in the browser.
    /// </summary>
    private void OnLearnMoreLinkClicked()
    {
        UXInteractionTracker.TrackLearnMoreClick();
        HideCheetahCard();
        _webHelper.OpenUrlInBrowser(_cheetahContext.CheetahLocalSettingsProvider.LearnMorePageUrl);
    }

    /// <summary>
    /// Hides the popup and sends an applet-terminate message to the web view. The null-conditional
    /// makes that a no-op in native mode. It then raises the closed onboarding event and clears the
    /// assistant content.
    /// </summary>
    private void HideCheetahCard()
    {
        _context.AssistantWindowViewModel.HideAssistantPopup();
        _lifeCycleWebViewProtocolHandler?.SendAppletTerminateToWebView();
        _context.WebOnboardingOperations.UserInterfaceEvent(UIEventType.CheetahClosed);
        _context.AssistantWindowViewModel.AssistantContent = null;
    }

    /// <summary>
    /// Native-card show sequence. It picks the popup type from the merged flag, shows and activates
    /// the window, and starts a backend session for the entry point. It also records show metrics
    /// with per-category alert counts and an extra G button metric when opened from the G button.
    /// </summary>
    private void ShowCheetahCard()
    {
        AssistantPopupType type = _context.FeatureAvailabilityProvider.IsGButtonMergedEnabled ? AssistantPopupType.MergedConditionalAssistant : AssistantPopupType.CheetahAssistant;
        _context.AssistantWindowViewModel.ShowAssistantPopup(type);

        _context.AssistantWindow.MakeActive();

        CheetahViewModel.SendStartSessionRequest(_entryPoint);

        AlertCounts alertCounts = _context.ActiveGButtonController.Context.ActiveGButtonViewModel.AlertCounts;
        UiTypeExtended uiType = GetCheetahUITypeExtended();
        _context.BusinessMetricTracker.AssistantShow(alertCounts.Total, _showSource, uiType,
            alertCounts.Engagement, alertCounts.StyleGuide, alertCounts.Clarity, alertCounts.Delivery, alertCounts.Correctness, false);

        if (_showSource == AssistantShowSource.GButton)
        {
            _context.BusinessMetricTracker.GButtonOpenAssistantClicked(alertCounts.Total, uiType,
                alertCounts.Engagement, alertCounts.StyleGuide, alertCounts.Clarity, alertCounts.Delivery, alertCounts.Correctness,
                _context.ActiveGButtonController.Context.ActiveGButtonViewModel.IsEmotionDetectedState,
                _context.ActiveCheckingContext.SessionContext.Map(context => context.SessionId.Value).IfNoneUnsafe((string)null));
        }

        _context.WebOnboardingOperations.UserInterfaceEvent(UIEventType.CheetahOpen);
        // Queued on the dispatcher so it runs after the current work. It looks up the prompt text
        // box and shows the knowledge onboarding step only when the box exists and its flag is on.
        _context.Dispatcher.InvokeAsync(() =>
        {
            _context.AssistantWindow.GetMaybeCheetahPromptTextBox().Iter((FrameworkElement targetElement) =>
            {
                if (_context.FeatureAvailabilityProvider.IsKhInGgoEnabled)
                {
                    StepDefinition<CheetahOnboardingStep> onboardingPromptStep = CheetahOnboardingStepFactory.CreateKhStep(targetElement);
                    _context?.InProductOnboardingManager.ShowStep(onboardingPromptStep);
                }
            });
        });
    }

    /// <summary>
    /// Web-view show sequence. Unlike ShowCheetahCard it sends no start-session request and records
    /// no AssistantShow metric. Only the G button metric is recorded, and only when opened from the
    /// G button.
    /// </summary>
    private void ShowCheetahWebViewCard()
    {
        UiTypeExtended uiTypeExtended = GetCheetahUITypeExtended();
        // Alert counts are read only in the G button case, where the metric needs them.
        if (_showSource == AssistantShowSource.GButton)
        {
            AlertCounts alertCounts = _context.ActiveGButtonController.Context.ActiveGButtonViewModel.AlertCounts;
            _context.BusinessMetricTracker.GButtonOpenAssistantClicked(alertCounts.Total, uiTypeExtended,
                alertCounts.Engagement, alertCounts.StyleGuide, alertCounts.Clarity, alertCounts.Delivery, alertCounts.Correctness,
                _context.ActiveGButtonController.Context.ActiveGButtonViewModel.IsEmotionDetectedState,
                _context.ActiveCheckingContext.SessionContext.Map(context => context.SessionId.Value).IfNoneUnsafe((string)null));
        }

        AssistantPopupType type = _context.FeatureAvailabilityProvider.IsGButtonMergedEnabled ? AssistantPopupType.MergedConditionalAssistant : AssistantPopupType.CheetahAssistant;
        _context.AssistantWindowViewModel.ShowAssistantPopup(type);
        _context.AssistantWindow.MakeActive();
        _context.WebOnboardingOperations.UserInterfaceEvent(UIEventType.CheetahOpen);
    }

    /// <summary>
    /// Forwards the user's prompt, the card context and any previous text to the view model.
    /// </summary>
    private void OnRequestGenerateText(string prompt, Option<string> previousText, CheetahContext context) =>
        CheetahViewModel.SendUserPrompt(prompt, context, previousText);

    /// <summary>
    /// These three handlers turn attachment events into view model commands for errors, navigation
    /// start and DOM content loaded.
    /// </summary>
    private void OnWebViewAttachmentError(WebViewErrorInfo errorInfo) =>
        _cheetahWebViewViewModel.ErrorEncounteredCommand.Execute(errorInfo);

    private void OnWebViewAttachmentNavigationStarted(string url) =>
        _cheetahWebViewViewModel.NavigationStartedCommand.Execute(url);

    private void OnWebViewAttachmentDomContentLoaded() =>
        _cheetahWebViewViewModel.DomContentLoadedCommand.Execute(Unit.Default);

    /// <summary>
    /// Sizes the frame, then builds the start message from usage data, the selection, the selected
    /// text, the assistant settings, the merged flag and the revision mode. With no known usage the
    /// defaults are 0 remaining, 0 allocated, and the current time as refill date.
    /// </summary>
    private void OnInitFromWebView(int initialHeight, int initialWidth)
    {
        OnResizeFrameFromWebView(initialHeight, initialWidth);

        Option<CheetahUsage> cheetahUsage = CheetahViewModel.LastKnownCheetahUsage;
        int promptsRemaining = cheetahUsage.Map(usage => usage.PromptsRemaining).IfNone(0);
        int promptsAllocated = cheetahUsage.Map(usage => usage.PromptsAllocated).IfNone(0);
        DateTimeOffset refillDate = cheetahUsage.Map(usage => usage.RefillDate).IfNone(DateTimeOffset.Now);

        // With no selection, the range 0..0 is used, which yields an empty selected text.
        Range currentSelection = _context.ActiveCheckingContext.CurrentSelection.IfNone(new Range(0, 0));
        // The length is End minus Start. For example, a selection 5..12 takes Substring(5, 7). A
        // range outside the text throws inside Try and falls back to an empty string.
        string selectedText = Try(() =>
            _context.ActiveCheckingContext.CurrentText.Value.Substring(currentSelection.Start, currentSelection.End - currentSelection.Start)
        ).IfFail(string.Empty);

        // The revision mode is Revision when the SDUI mode is Regular, and AssistantWindow for any
        // other mode.
        _cheetahMessageWebViewProtocolHandler.SendCheetahStartToWebView(_entryPoint, currentSelection, selectedText,
            CheetahViewModel.CurrentAdditionalTextContext,
            new Desktop.Services.CheetahService.WebView.WebViewCheetahStartMessage.UsageData
            {
                PromptsRemaining = promptsRemaining,
                PromptsAllocated = promptsAllocated,
                RefillDate = refillDate.ToString()
            },
            new Desktop.Services.CheetahService.WebView.WebViewCheetahStartMessage.CheetahSettings
            {
                InlineRewriteEnabled = _cheetahContext.CheetahSettingsProvider.IsCheetahQuickActionsEnabled,
                InlineQuickReplyEnabled = _cheetahContext.CheetahSettingsProvider.IsCheetahQuickReplyEnabled
            }, _context.FeatureAvailabilityProvider.IsGButtonMergedEnabled, _context.SDUIViewModel.UIMode == UIMode.Regular ? Desktop.Services.CheetahService.WebView.RevisionModeView.Revision : Desktop.Services.CheetahService.WebView.RevisionModeView.AssistantWindow);
        // The connected message follows the start message, and only then is the init flag set.
        // Session changes after this point re-send connected.
        SendConnectedToWebView();
        _webViewSentInit = true;
    }

    /// <summary>
    /// Sends connected with the current session id. If there is no session, nothing is sent.
    /// </summary>
    private void SendConnectedToWebView()
    {
        _context.ActiveCheckingContext.SessionContext.Iter(context =>
        {
            _capiSocketWebViewProtocolHandler.NotifyConnected(context.SessionId.Value);
        });
    }

    /// <summary>
    /// Declared async void because it is an event handler. The web view learns the outcome only
    /// through the response carrying messageId. The response is failure when the edit-session flag
    /// is off or the element window cannot be brought to the foreground.
    /// </summary>
    private async void OnApplyDeltaFromWebView(string messageId, Domain.Models.Transforms.QuillDelta delta, Elvera.Common.Data.Range range, Elvera.Common.Data.TextRevision revision)
    {
        if (!_context.FeatureAvailabilityProvider.IsWebViewEditSessionEnabled)
        {
            _editSessionWebViewProtocolHandler.SendApplyDeltaResponseToWebView(messageId, false, "EditSession is not enabled.");
            return;
        }

        // The delta is applied to the edited element, which is reached through its window, so a
        // foreground failure is recorded as an unreachable window and answered with failure.
        if (!User32.SetForegroundWindow(_context.ElementFocusInfo.ElementWindow))
        {
            CheetahViewModel.CheetahMetricsTracker.InsertResult(CheetahInsertResult.NotCompletedAsMainWindowIsUnreachable);
            _editSessionWebViewProtocolHandler.SendApplyDeltaResponseToWebView(messageId, false, "");
            return;
        }

        // The first match branch reports success with a null error. The second forwards its string
        // as the error message.
        var result = await CheetahViewModel.ApplyDelta(delta, range, revision, FeedbackOrigin.CustomTone);
        result.Match(_ => _editSessionWebViewProtocolHandler.SendApplyDeltaResponseToWebView(messageId, true, null),
            s => _editSessionWebViewProtocolHandler.SendApplyDeltaResponseToWebView(messageId, false, s));
    }

    /// <summary>
    /// Show highlights the range. ShowDrawingAttention highlights it and also asks the highlights
    /// to draw attention. Hide removes it. Any other value changes nothing, yet the request is
    /// still acknowledged as successful.
    /// </summary>
    private void OnSetSelectionContextFromWeb(string messageId, Range range, SelectionContextVisibility visibility)
    {
        if (visibility == SelectionContextVisibility.Show) CheetahViewModel.ShowSelectionContext(range);
        else if (visibility == SelectionContextVisibility.ShowDrawingAttention)
        {
            CheetahViewModel.ShowSelectionContext(range);
            _context.Highlights.DrawAttentionToSelectionContext();
        }
        else if (visibility == SelectionContextVisibility.Hide) CheetahViewModel.HideSelectionContext();

        _cheetahMessageWebViewProtocolHandler.SendSetSelectionContextResponseToWebView(messageId, true, "");
    }

    /// <summary>
    /// Any exception from reading the focused element or looking up capabilities becomes a failure
    /// response carrying the exception's message.
    /// </summary>
    private void OnGetCapabilitiesFromWebView(string messageId)
    {
        try
        {
            IElementInfo elementInfo = _context.ElementFocusInfo.Info;

            CapabilityInfo capability = _capabilitiesProvider.GetCapabilityInfo(elementInfo.Moniker, elementInfo.Domain);

            _editSessionWebViewProtocolHandler.SendGetCapabilitiesResponseToWebView(messageId, true, null, capability);
        }
        catch (Exception e)
        {
            _editSessionWebViewProtocolHandler.SendGetCapabilitiesResponseToWebView(messageId, false, e.Message, Option<CapabilityInfo>.None);
        }
    }

    /// <summary>
    /// Replies with the current text and, when requested, the current selection. With the
    /// edit-session flag off, or if reading throws, the reply is a failure with empty options.
    /// </summary>
    private void OnGetDocumentStateFromWebView(string messageId, bool withSelection)
    {
        if (!_context.FeatureAvailabilityProvider.IsWebViewEditSessionEnabled)
        {
            _editSessionWebViewProtocolHandler.SendGetDocumentStateResponseToWebView(messageId, false,
                "EditSession is not enabled.", default(Option<VersionableText>),
                default(Option<Range>));
            return;
        }

        try
        {
            // When withSelection is false the range is sent as None, even if a selection exists.
            Option<Range> range = withSelection ? _context.ActiveCheckingContext.CurrentSelection : default(Option<Range>);
            VersionableText text = _context.ActiveCheckingContext.CurrentText;
            _editSessionWebViewProtocolHandler.SendGetDocumentStateResponseToWebView(messageId, true,
                null, text, range);
        }
        catch (Exception)
        {
            _editSessionWebViewProtocolHandler.SendGetDocumentStateResponseToWebView(messageId, false,
                "An error occured while getting the document state.", default(Option<VersionableText>),
                default(Option<Range>));
        }
    }

    /// <summary>
    /// Applies the delta at the current selection, or at 0..0 when there is none, against the
    /// current text revision. Unlike OnApplyDeltaFromWebView, a foreground failure is only
    /// recorded, and execution carries on to the apply.
    /// </summary>
    private async void OnInsertAtCaretFromWebView(string messageId, Domain.Models.Transforms.QuillDelta delta)
    {
        if (!_context.FeatureAvailabilityProvider.IsWebViewEditSessionEnabled)
        {
            _editSessionWebViewProtocolHandler.SendInsertAtCaretResponseToWebView(messageId, false,
                "EditSession is not enabled.");
            return;
        }

        if (!User32.SetForegroundWindow(_context.ElementFocusInfo.ElementWindow))
        {
            CheetahViewModel.CheetahMetricsTracker.InsertResult(CheetahInsertResult.NotCompletedAsMainWindowIsUnreachable);
        }

        var result = await CheetahViewModel.ApplyDelta(delta,
            _context.ActiveCheckingContext.CurrentSelection.IfNone(new Range(0, 0)),
            _context.ActiveCheckingContext.CurrentText.Revision, FeedbackOrigin.CustomTone);
        // On success the response carries an empty string as its message, where the apply-delta
        // response uses null.
        result.Match(_ => _editSessionWebViewProtocolHandler.SendInsertAtCaretResponseToWebView(messageId, true, ""),
            s => _editSessionWebViewProtocolHandler.SendInsertAtCaretResponseToWebView(messageId, false, s));
    }

    /// <summary>
    /// Image paste needs the element window in front. If it cannot be brought forward, a failure
    /// response is sent without attempting the paste.
    /// </summary>
    private async void OnPasteImageFromWebView(string messageId, string dataAsBase64, string format)
    {
        if (!User32.SetForegroundWindow(_context.ElementFocusInfo.ElementWindow))
        {
            CheetahViewModel.CheetahMetricsTracker.InsertResult(CheetahInsertResult.NotCompletedAsMainWindowIsUnreachable);
            _editSessionWebViewProtocolHandler.SendPasteFileResponseToWebView(messageId, false);
            return;
        }

        // The file name is a new GUID plus the given format as extension. For example, "png" gives
        // a name ending in ".png".
        var filename = Guid.NewGuid() + "." + format;

        var result = await CheetahViewModel.PasteFilenameFromWebView(dataAsBase64, filename);
        _editSessionWebViewProtocolHandler.SendPasteFileResponseToWebView(messageId, result);
    }

    /// <summary>
    /// Height is always applied. Width is applied only when web-view scaling was enabled at
    /// construction.
    /// </summary>
    private void OnResizeFrameFromWebView(int height, int width)
    {
        if (_webviewScaling)
        {
            _cheetahWebViewViewModel.Width = width;
        }
        _cheetahWebViewViewModel.Height = height;
    }

    private void OnSendMessageFromWebView(string messageId, JsonNode messageObject, string revisionJsonPath)
    {
        // A message that marks generation as completed also raises the text-generated onboarding
        // event before the message is passed on.
        if (JsonHelper.IsCheetahWebViewGenerationCompletedMessage(messageObject))
        {
            _context.WebOnboardingOperations.UserInterfaceEvent(UIEventType.CheetahTextGenerated);
        }
        CheetahViewModel.SendMessageFromWebView(messageObject, revisionJsonPath, messageId);
    }

    /// <summary>
    /// Session context changes are ignored until init has been sent.
    /// </summary>
    private void OnSessionContextChanged(Option<SessionContext> sessionContext)
    {
        if (_webViewSentInit)
        {
            SendConnectedToWebView();
        }
    }

    /// <summary>
    /// Searches the valid dialects in order for one whose backend dialect string equals the
    /// request. The first match becomes the current dialect and success is returned. If none
    /// matches, failure is returned with the requested value quoted in the message.
    /// </summary>
    private void OnSetDialectFromWebView(string messageId, string dialect)
    {
        foreach (var validDialect in _context.DialectViewModel.ValidDialects)
        {
            if (validDialect.ToCapiDialectString() == dialect)
            {
                _context.DialectViewModel.Dialect = validDialect;
                _userAccountMessageHandler.RespondToSetDialectMessage(messageId, true);
                return;
            }
        }

        _userAccountMessageHandler.RespondToSetDialectMessage(messageId, false, $"Couldn't find a matching dialect:'{dialect}'");
    }

    /// <summary>
    /// Each subscription registers its own unsubscribe disposable in the bag. Repeated subscribe
    /// requests therefore pile up disposables, and all of them end when the state is left.
    /// </summary>
    private void OnSubscribeFromWebView(string[] actions, Action<string> messageHandler, bool replayLastMessage)
    {
        CheetahViewModel.SubscribeWebViewToActions(actions, messageHandler, replayLastMessage);
        _disposeBag.Add(Disposable.Create(() => CheetahViewModel.UnsubscribeWebViewFromActions(actions, messageHandler)));
    }

    private void OnStartDragFromWebView()
    {
        // The dragger moves the assistant window while the user drags inside the web view.
        _assistantWebViewDragger.Start();
    }

    /// <summary>
    /// The rectangle from the web view is passed on so the options menu can be positioned.
    /// </summary>
    private void OnTriggerSettingsMenuFromWebView(Elvera.Common.Data.Rect args)
    {
        _cheetahWebViewViewModel.OnTriggerOptionsMenuFromWebView(args);
    }

    /// <summary>
    /// Counts the insert, and if the element window cannot be brought forward, records the
    /// unreachable result and three failure counters. It then inserts through one of two paths
    /// chosen by the apply-pipeline flag. The inserted onboarding event is raised without waiting
    /// for either path to finish.
    /// </summary>
    private void OnInsertGeneratedText(Domain.TextChecking.Cheetah.Models.GenerateTextResult result)
    {
        _context.BusinessMetricTracker.SessionMetrics.AlertsAcceptedGenerationInserts.Increment();

        if (!User32.SetForegroundWindow(_context.ElementFocusInfo.ElementWindow))
        {
            CheetahViewModel.CheetahMetricsTracker.InsertResult(CheetahInsertResult.NotCompletedAsMainWindowIsUnreachable);

            _context.BusinessMetricTracker.SessionMetrics.ApplyStatusNotSuccessCount.Increment();
            _context.BusinessMetricTracker.SessionMetrics.ApplyStatusFailCount.Increment();
            _context.BusinessMetricTracker.SessionMetrics.UnsuccessfulApplyGenerationInsertsCount.Increment();
        }

        if (_context.FeatureAvailabilityProvider.IsGgoInsertThroughApplyPipelineEnabled)
        {
            // The apply-pipeline path applies the result as a delta at the current selection, or
            // 0..0, against the current revision. Its task is not awaited.
            Range currentSelection = _context.ActiveCheckingContext.CurrentSelection.IfNone(new Range(0, 0));
            VersionableText currentText = _context.ActiveCheckingContext.CurrentText;
            CheetahViewModel.ApplyDelta(result.Result,
                currentSelection,
                currentText.Revision, FeedbackOrigin.GenerateTextApply);
        }
        else
        {
            // The legacy path records the outcome in a continuation that runs only when the insert
            // task completed without fault or cancellation. True counts as success, and false
            // increments the not-success, unknown and unsuccessful-insert counters.
            CheetahViewModel.InsertGeneratedText(result).ContinueWith(insertTask =>
            {
                try
                {
                    if (insertTask.Result) _context.BusinessMetricTracker.SessionMetrics.ApplyStatusSuccessCount.Increment();
                    else
                    {
                        _context.BusinessMetricTracker.SessionMetrics.ApplyStatusNotSuccessCount.Increment();
                        _context.BusinessMetricTracker.SessionMetrics.ApplyStatusUnknownCount.Increment();
                        _context.BusinessMetricTracker.SessionMetrics.UnsuccessfulApplyGenerationInsertsCount.Increment();
                    }
                }
                catch (Exception) { }
            }, TaskContinuationOptions.OnlyOnRanToCompletion);
        }

        _context.WebOnboardingOperations.UserInterfaceEvent(UIEventType.CheetahInserted);
    }

    /// <summary>
    /// A successful clipboard copy records a copy interaction and a "success" result. A failed copy
    /// records "fail" only.
    /// </summary>
    private void OnCopyGeneratedText(string text, string contextId)
    {
        if (ClipboardHelper.CopyTextToClipboard(text))
        {
            CheetahViewModel.UXInteractionTracker.TrackCopy(contextId);
            CheetahViewModel.CheetahMetricsTracker.CopyResult("success");
        }
        else CheetahViewModel.CheetahMetricsTracker.CopyResult("fail");
    }

    /// <summary>
    /// Rephrase resends the context's parent action with the previous text and state blob, and does
    /// nothing when the context has no parent action.
    /// </summary>
    private void OnRephraseClicked(CheetahContext context, Option<string> previousText) =>
        context.ParentAction.Iter(actionInfo => CheetahViewModel.SendAction(actionInfo, previousText, context.StateBlob));

    private void OnSuggestedActionClicked(CheetahAction action, CheetahContext context, Option<string> previousText,
        IEnumerable<CheetahActionArg> args)
    {
        // Each argument the action defines but the caller did not supply is filled with an empty
        // string and placed before the supplied ones. For example, definitions tone and length
        // with supplied length=short give tone="" then length=short.
        IEnumerable<CheetahActionArg> withFakeArguments = action.Args
            .Where(def => args.All(arg => arg.Name != def.Name))
            .Map(def => new CheetahActionArg(def.Name, string.Empty))
            .Concat(args);

        CheetahViewModel.SendAction(new CheetahActionInfo(action.Id, context.Id, withFakeArguments), previousText,
            context.StateBlob);
    }

    /// <summary>
    /// Deferred through the dispatcher so the suggested-actions control can be looked up after
    /// layout. The prompts onboarding step is shown only if the control exists.
    /// </summary>
    private void OnSuggestedActionsShown()
    {
        _context.Dispatcher.InvokeAsync(() =>
        {
            _context.AssistantWindow.GetMaybeCheetahInitialSuggestedActionsControl().Iter((FrameworkElement targetElement) =>
            {
                StepDefinition<CheetahOnboardingStep> onboardingPromptStep =
                    CheetahOnboardingStepFactory.CreatePromptsStep(targetElement);

                _context.InProductOnboardingManager.ShowStep(onboardingPromptStep);
            });
        });
    }

    /// <summary>
    /// Also deferred. It raises the text-generated onboarding event and shows the review step on
    /// the suggested-actions control when that control is found.
    /// </summary>
    private void OnResultsWithSuggestedActionsShown()
    {
        _context.Dispatcher.InvokeAsync(() =>
        {
            _context.WebOnboardingOperations.UserInterfaceEvent(UIEventType.CheetahTextGenerated);
            _context.AssistantWindow.GetMaybeCheetahSuggestedActionsControl().Iter((FrameworkElement targetElement) =>
            {
                StepDefinition<CheetahOnboardingStep> onboardingPromptStep =
                    CheetahOnboardingStepFactory.CreateReviewStep(targetElement);

                _context.InProductOnboardingManager.ShowStep(onboardingPromptStep);
            });
        });
    }

    /// <summary>
    /// The merged G button flag takes precedence. Without it, the UI type is new when the web view
    /// is in use and old for the native card.
    /// </summary>
    private UiTypeExtended GetCheetahUITypeExtended()
    {
        if (!_context.FeatureAvailabilityProvider.IsGButtonMergedEnabled)
        {
            return IsWebViewCheetah ? UiTypeExtended.NewCheetahUi : UiTypeExtended.OldCheetahUi;
        }
        else
        {
            return UiTypeExtended.MergedCheetahUi;
        }
    }
}
