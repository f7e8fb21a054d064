/*
 * Shows the Cheetah assistant card in the assistant window while the overlay is in this state, and
 * routes the card's user actions to the Cheetah view model or to other states. The constructor
 * builds the usage, header and card view models, wiring their header, usage and banner events and
 * putting every undo step into a dispose bag. OnStateEnter then subscribes the card's generation
 * and action events, places the card in the window and starts a session. OnStateLeave stops the
 * pins, hides the card, removes those subscriptions and disposes the bag. Handlers forward to
 * CheetahViewModel, swap the window content between the main card and a voice card, or move to the
 * inline, assistant or inkwell state, reporting metrics and onboarding events along the way.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Elvera.Common.Batteries.Events;
using Elvera.Common.Reactive.Wrappers;
using Elvera.Desktop.Attachment.Focus;
using Elvera.Desktop.Core.InProductOnboarding;
using Elvera.Desktop.Core.Onboarding;
using Elvera.Desktop.Gnar;
using Elvera.Desktop.Main.Alerts;
using Elvera.Desktop.Main.Controllers.Cheetah;
using Elvera.Desktop.Main.UserInterface.Assistant.Enums;
using Elvera.Domain.Application.View.Cheetah;
using Elvera.Domain.Models.Suggestions;
using Elvera.Domain.TextChecking;
using Elvera.Domain.TextChecking.Cheetah.Models;
using Elvera.Domain.TextChecking.Suggestions;
using Elvera.Env.PInvoke;
using Elvera.Env.Utils.Clipboards;
using Elvera.Services.Auth.Data;
using Elvera.UI.Classic.Cheetah;
using Elvera.UI.Classic.Cheetah.InProductOnboarding;
using Elvera.UI.Classic.Feedback;
using Elvera.UI.Classic.RevisionPopup.ViewModels;
using Elvera.Utils;
using LanguageExt;
using Elvera.Desktop.Main.Utils;
using Elvera.Utils.Disposable;
using Elvera.WebUI;
using ConnectorHostInboundNativeUX = Elvera.WebUI.ConnectorHostInboundNativeUX;
using static LanguageExt.Prelude;
using static Elvera.Utils.WebHelper;
using Elvera.Utils.Dispatching;

namespace Elvera.Desktop.Main.Controllers.OverlayMode.States
{
    // The type, not the namespace Elvera.Voice that the lookup from here would find first.
    using Voice = Elvera.Domain.TextChecking.Cheetah.Models.Voice;

    /// <summary>
    /// The += in OnStateEnter are paired with the -= in OnStateLeave, so entering twice without
    /// leaving in between would attach every card handler twice.
    /// </summary>
    internal class StateCheetahNative : State
    {
        /// <summary>
        /// Holds the usage and card view models, the stream subscriptions and the disposables that
        /// detach handlers. OnStateLeave disposes it, which ends all of these together.
        /// </summary>
        private readonly DisposeBag _disposeBag = DisposeBag.Empty;
        private readonly OverlayModeContext _context;
        private readonly CheetahEntryPoint _entryPoint;
        private readonly AssistantShowSource _showSource;
        /// <summary>
        /// Wrapped in Some in the constructor, so the Iter in OnStateLeave reaches Stop whenever
        /// this field was set.
        /// </summary>
        private readonly Option<ICheetahPinsController> _cheetahPinsController;
        private readonly ICheetahControllersContext _cheetahContext;
        private readonly IWebHelper _webHelper;
        private readonly IClipboard _clipboard;
        /// <summary>
        /// Consulted only for purchase-flow upgrade URLs when one-time-token upgrades are enabled,
        /// so repeated clicks within the premium controller's throttle delay are dropped.
        /// </summary>
        private readonly ThrottleDispatcher _isOnOpenUpgradeUrlDisabled;

        /// <summary>
        /// These properties read through the context on each access rather than caching the view
        /// model.
        /// </summary>
        private ICheetahUXInteractionTracker UXInteractionTracker => CheetahViewModel.UXInteractionTracker;
        private ICheetahViewModel CheetahViewModel => _cheetahContext.ServicesControllersInitializer.CheetahViewModel;
        /// <summary>
        /// Every metric this state reports uses the revision popup as its UI type.
        /// </summary>
        private UiTypeExtended CheetahUITypeExtended => UiTypeExtended.RevPopup;
        /// <summary>
        /// Declared nullable, but the constructor assigns it through CreateCheetahCardViewModel, so
        /// every later member reads it as set.
        /// </summary>
        private CheetahAssistantCardViewModel? _cheetahCardViewModel;

        public StateCheetahNative(OverlayModeContext context, CheetahEntryPoint entryPoint, AssistantShowSource showSource)
        {
            _context = context;
            _cheetahContext = context.CheetahControllersContext;
            _entryPoint = entryPoint;
            _showSource = showSource;
            _clipboard = context.Clipboard;
            _isOnOpenUpgradeUrlDisabled = new ThrottleDispatcher(
                _context.TaskRunner,
                _context.PremiumManager.PremiumController.UpgradeThrottleDelayInMS);

            // Only these constructor steps read the pins controller; OnStateLeave later stops it
            // through this field.
            _cheetahPinsController = Some<ICheetahPinsController>(_cheetahContext.CheetahPinsController);
            _webHelper = new WebHelper(_context.CommonSettingsProvider.PreferredBrowser);
            // The card must exist before OnStateEnter runs, because that method subscribes to its
            // events immediately.
            CreateCheetahCardViewModel();
            UXInteractionTracker.TrackEntryPointClicked(entryPoint);
        }

        /// <summary>
        /// Subscribes the card's events that OnStateLeave unsubscribes, then shows the card.
        /// </summary>
        public override State? OnStateEnter()
        {
            _cheetahCardViewModel.InsertGeneratedText += OnInsertGeneratedText;
            _cheetahCardViewModel.RequestGenerateText += OnRequestGenerateText;
            _cheetahCardViewModel.StopGenerateText += OnStopGenerateText;
            _cheetahCardViewModel.CheetahInputFieldClicked += OnCheetahCardClicked;
            _cheetahCardViewModel.SendVoice += OnSendVoice;
            _cheetahCardViewModel.SuggestedActionClicked += OnSuggestedActionClicked;
            _cheetahCardViewModel.RephraseActionClicked += OnRephraseClicked;
            _cheetahCardViewModel.SuggestedActionsShown += OnSuggestedActionsShown;
            _cheetahCardViewModel.ResultsShown += OnResultsWithSuggestedActionsShown;
            // Content is set before ShowCheetahCard opens the popup, so the popup opens with the
            // card already in place.
            _context.AssistantWindowViewModel.AssistantContent = _cheetahCardViewModel;
            ShowCheetahCard();
            // Returns null, the same value OnRevisionAssistantStateChanged returns for every state
            // other than RULE_CLOSED.
            return null;
        }

        public override void OnStateLeave()
        {
            // Runs in this order: the session metric ends, alerts are shown again, pins stop, and
            // the card is hidden with its content cleared. Only then are the card handlers removed
            // and the bag disposed, which also detaches the header and usage handlers and disposes
            // the card.
            _context.BusinessMetricTracker.CheetahEnd();
            _context.Alerts.ShowAllAlerts();
            _cheetahPinsController.Iter(controller => controller.Stop());
            HideCheetahCard();

            _cheetahCardViewModel.InsertGeneratedText -= OnInsertGeneratedText;
            _cheetahCardViewModel.RequestGenerateText -= OnRequestGenerateText;
            _cheetahCardViewModel.StopGenerateText -= OnStopGenerateText;
            _cheetahCardViewModel.CheetahInputFieldClicked -= OnCheetahCardClicked;
            _cheetahCardViewModel.SendVoice -= OnSendVoice;
            _cheetahCardViewModel.SuggestedActionClicked -= OnSuggestedActionClicked;
            _cheetahCardViewModel.RephraseActionClicked -= OnRephraseClicked;
            _cheetahCardViewModel.SuggestedActionsShown -= OnSuggestedActionsShown;
            _cheetahCardViewModel.ResultsShown -= OnResultsWithSuggestedActionsShown;
            _disposeBag.Dispose();
        }

        public override State OnGButtonClick()
        {
            // The G button leaves Cheetah for the regular assistant state that the factory builds.
            return AssistantStateFactory.CreateStateAssistant(_context);
        }

        public override State OnCheetahButtonClick()
        {
            UiTypeExtended uiType = CheetahUITypeExtended;

            // The Cheetah button closes the card. The hide is reported with an undetermined source
            // before control returns to the inline state.
            _context.BusinessMetricTracker.AssistantHidden(Source.Undetermined, uiType);

            return new StateInline(_context);
        }

        public override void OnTransitionTo(State nextState)
        {
            // Set Editor App to the foreground after all windows are closed,
            // because native dialogs (e.g. Save dialog) can bring Elvera to the foreground
            if (nextState is not StateFinal)
            {
                // Skipped when moving to StateFinal; every other next state hands the foreground
                // back to the editor window.
                PInvoke.User32.SetForegroundWindow(_context.ElementFocusInfo.ElementWindow);
            }
        }

        public override State OnAlertClicked(RenderableAlert alert)
        {
            // The alert becomes current silently, and the overlay stays in this state.
            _context.Alerts.SetCurrentAlert(alert, AlertRelativePosition.Silent);
            return this;
        }

        public override State OnRevisionAssistantStateChanged(ConnectorHostInboundNativeUX.RevisionAssistantState state)
        {
            // RULE_CLOSED is the only value that leaves this state, reporting the hide and moving
            // to the inkwell assistant.
            if (state == ConnectorHostInboundNativeUX.RevisionAssistantState.RULE_CLOSED)
            {
                _context.BusinessMetricTracker.AssistantHidden(Source.Undetermined, CheetahUITypeExtended);

                return new StateAssistantInkwell(_context);
            }

            return null;
        }

        private void OnStopGenerateText()
        {
            CheetahViewModel.StopTextGeneration();
        }

        private void CreateCheetahCardViewModel()
        {
            // The same usage stream feeds both the usage view model and the card.
            var premiumStateStream = CheetahViewModel.CheetahUsage;
            var usageViewModel = new CheetahUsageViewModel(_context.AuthManager.UserInfo.IsPremium, premiumStateStream);
            _disposeBag.Add(usageViewModel);

            var headerViewModel = new CheetahHeaderViewModel(usageViewModel, UXInteractionTracker);
            usageViewModel.OpenUpgradeUrlEvent += OnOpenUpgradeUrl;
            headerViewModel.CloseAssistantTriggered += CloseAssistantTriggered;
            headerViewModel.EditVoiceFromHeaderClicked += OnEditVoiceFromHeaderClicked;
            headerViewModel.BackButtonClicked += OnBackButtonClicked;

            // These handlers live as long as the state, not between enter and leave, so they are
            // detached only when the bag is disposed.
            _disposeBag.Add(Disposable.Create(() =>
            {
                usageViewModel.OpenUpgradeUrlEvent -= OnOpenUpgradeUrl;
                headerViewModel.CloseAssistantTriggered -= CloseAssistantTriggered;
                headerViewModel.EditVoiceFromHeaderClicked -= OnEditVoiceFromHeaderClicked;
                headerViewModel.BackButtonClicked -= OnBackButtonClicked;
            }));

            // The text selected in the editor when the state is created is passed to the card once
            // and is not updated afterwards.
            var selectedText = _context.ActiveCheckingContext.CurrentText.Value
                .SelectedText(_context.ActiveCheckingContext.CurrentSelection);

            _cheetahCardViewModel = new CheetahAssistantCardViewModel(
                headerViewModel,
                _context.AssetManager,
                _context.Dispatcher,
                _entryPoint,
                selectedText,
                CheetahViewModel.ErrorStream,
                CheetahViewModel.CheetahUsage,
                _context.DialectViewModel,
                _context.Brand);
            _disposeBag.Add(_cheetahCardViewModel);
            // The card shows the requests its prompts and actions start, and the contexts offered.
            _disposeBag.Add(CheetahViewModel.GenerateTextRequests.SubscribeX(_cheetahCardViewModel.OnGenerateTextRequest),
                CheetahViewModel.ContextReceived.SubscribeX(_cheetahCardViewModel.OnContextReceived));

            // These three card events are attached once per state and detached by the bag, unlike
            // the ones handled in OnStateEnter.
            _cheetahCardViewModel.EditVoiceFromBannerClicked += OnEditVoiceFromBannerClicked;
            _cheetahCardViewModel.ProvideFeedbackClicked += OnProvideFeedbackClicked;
            _cheetahCardViewModel.ReportOffensiveClicked += OnReportOffensiveClicked;
            _disposeBag.Add(Disposable.Create(() =>
            {
                _cheetahCardViewModel.EditVoiceFromBannerClicked -= OnEditVoiceFromBannerClicked;
                _cheetahCardViewModel.ProvideFeedbackClicked -= OnProvideFeedbackClicked;
                _cheetahCardViewModel.ReportOffensiveClicked -= OnReportOffensiveClicked;
            }));
        }

        /// <summary>
        /// Each call creates a fresh voice header and adds another detaching disposable to the bag.
        /// Opening the voice dialog several times therefore keeps adding entries until the state is
        /// left.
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

            // The card view model builds the voice card around the new header.
            return _cheetahCardViewModel.CreateCheetahVoiceCardViewModel(headerViewModel);
        }

        private void OnOpenUpgradeUrl(string url)
        {
            // An UpHook purchase URL with one-time tokens enabled is dropped without metrics while
            // the throttle is active; otherwise it reports the click and goes to the premium
            // controller with the original url. Other UpHook URLs report the click and open in the
            // browser with the user id added. Any other URL opens unchanged with no metric.
            if (IsUpHookUrl(url))
            {
                var incrementOnlyTimeout = IsPurchaseFlowUrl(url) && _context.FeatureAvailabilityProvider.IsUpgradeLinkWithOneTimeTokenEnabled;
                if (incrementOnlyTimeout && _isOnOpenUpgradeUrlDisabled.IsThrottling())
                {
                    return;
                }

                // The session id is passed as an Option, so it stays None when there is no
                // checking session.
                var uniqueId = _context.ActiveCheckingContext.SessionContext.Map(context => context.SessionId.Value);
                _context.BusinessMetricTracker.GetPremiumButtonClick(
                    MaybeUiType.Undetermined,
                    GetPremiumPlacement.Revision,
                    MaybeRenderEngine.Undetermined,
                    GetPremiumBannerType.Cheetah,
                    uniqueId,
                    None);
                // Anonymous status and the user id are passed so GetUrlWithUid can decide what to
                // attach.
                var urlWithUid = GetUrlWithUid(url, _context.AuthManager.AuthStatus == AuthStatus.Anonymous, _context.AuthManager.UserInfo.Id);

                if (incrementOnlyTimeout)
                {
                    _context.PremiumManager.PremiumController.OpenUpgradeWithOneTimeToken(url);
                    return;
                }

                _webHelper.OpenUrlInBrowser(urlWithUid);
                return;
            }

            _webHelper.OpenUrlInBrowser(url);
        }

        private void OnCheetahCardClicked()
        {
            _context.AssistantWindow.MakeActive();
        }

        /// <summary>
        /// Close tracking and the close-click metric run for every trigger, including an unknown
        /// one, before the switch can throw.
        /// </summary>
        private void CloseAssistantTriggered(CheetahCloseAssistantTrigger trigger)
        {
            UXInteractionTracker.TrackClose();
            UiTypeExtended uiType = CheetahUITypeExtended;
            _context.BusinessMetricTracker.CloseAssistantClick(uiType, false);

            switch (trigger)
            {
                case CheetahCloseAssistantTrigger.TriggeredByCloseAssitantButton:
                    _context.BusinessMetricTracker.AssistantHidden(Source.Tooltip, uiType);
                    // Both goto jumps reuse the close-voice case. Each button reports its own hide
                    // source and then moves to inline, while the close-voice trigger reports no
                    // hide at all.
                    goto case CheetahCloseAssistantTrigger.TriggeredByCloseVoiceButton;

                case CheetahCloseAssistantTrigger.TriggeredByNextRevisionButton:
                    _context.BusinessMetricTracker.AssistantHidden(Source.RevNext, uiType);
                    goto case CheetahCloseAssistantTrigger.TriggeredByCloseVoiceButton;

                case CheetahCloseAssistantTrigger.TriggeredByCloseVoiceButton:
                    Transition(_ => new StateInline(_context));
                    break;

                default:
                    throw new ArgumentOutOfRangeException(nameof(trigger), trigger, null);
            }
        }

        private void OnCloseVoiceClicked()
        {
            // Skipping voice returns to the main card without sending anything to the view model.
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

        private void ShowEditVoiceDialog()
        {
            _context.AssistantWindowViewModel.AssistantContent = CreateVoiceCardViewModel();
        }

        private void OnSendVoice(Voice voice)
        {
            // The voice is sent first, then the main card replaces the voice card.
            CheetahViewModel.SendVoice(voice);
            _context.AssistantWindowViewModel.AssistantContent = _cheetahCardViewModel;
        }

        private void OnProvideFeedbackClicked(UserFeedbackSource feedbackSource)
        {
            _context.FeedbackController.ShowFeedback(
                Some(_context.ElementFocusInfo.Info),
                feedbackSource,
                false,
                false);
        }

        private void OnReportOffensiveClicked(string contextId)
        {
            UXInteractionTracker.TrackOffensive(contextId);
        }

        private void OnBackButtonClicked()
        {
            // The card handles stepping back from a follow-up itself; this state does not change.
            _cheetahCardViewModel.OnNavigateBackFromFollowUp();
        }

        private void HideCheetahCard()
        {
            _context.AssistantWindowViewModel.HideAssistantPopup();
            _context.WebOnboardingOperations.UserInterfaceEvent(UIEventType.AssistantHidden);
            // Content is cleared after the popup hides, so a later show needs content assigned
            // again, as OnStateEnter does.
            _context.AssistantWindowViewModel.AssistantContent = null;
        }

        private void ShowCheetahCard()
        {
            _context.AssistantWindowViewModel.ShowAssistantPopup(AssistantPopupType.Cheetah);
            _context.AssistantWindow.MakeActive();
            // The session request carries the entry point the state was created with.
            CheetahViewModel.SendStartSessionRequest(_entryPoint);

            var alertCounts = _context.ActiveGButtonController.Context.ActiveGButtonViewModel.AlertCounts;
            UiTypeExtended uiType = CheetahUITypeExtended;
            _context.BusinessMetricTracker.AssistantShow(
                alertCounts.Total,
                _showSource,
                uiType,
                _context.ActiveCheckingContext.SessionContext.Map(x => x.SessionId.Value),
                alertCounts.Engagement,
                alertCounts.StyleGuide,
                alertCounts.Clarity,
                alertCounts.Delivery,
                alertCounts.Correctness,
                isPastFirstCorrectnessScore: false,
                isCheetahOpenedAfterCorrectnessFirstLSCheck: false,
                pluginId: _context.ElementFocusInfo.Info.PluginInstanceId);

            // Only the alert-count source sends this extra metric, passing a missing session id or
            // plugin id as null.
            if (_showSource == AssistantShowSource.GButtonAlertCount)
            {
                _context.BusinessMetricTracker.GButtonOpenAssistantClicked(
                    alertCounts.Total,
                    uiType,
                    alertCounts.Engagement,
                    alertCounts.StyleGuide,
                    alertCounts.Clarity,
                    alertCounts.Delivery,
                    alertCounts.Correctness,
                    _context.ActiveGButtonController.Context.ActiveGButtonViewModel.IsEmotionDetectedState,
                    _context.ActiveCheckingContext.SessionContext.Map(x => x.SessionId.Value)
                        .IfNoneUnsafe((string?)null),
                    _context.ElementFocusInfo.Info.PluginInstanceId.IfNoneUnsafe((string?)null));
            }

            _context.WebOnboardingOperations.UserInterfaceEvent(UIEventType.AssistantOpened);

            // The lookup is queued on the dispatcher, so the prompt text box is searched after the
            // popup has started showing. The keyboard-hint step appears only if the box is found
            // and the feature flag is on.
            _context.Dispatcher.InvokeAsync(
                () =>
                {
                    _context.AssistantWindow.GetMaybeCheetahPromptTextBox().Iter(targetElement =>
                    {
                        if (_context.FeatureAvailabilityProvider.IsKhInGgoEnabled)
                        {
                            var step = CheetahOnboardingStepFactory.CreateKhStep(targetElement);
                            _context?.InProductOnboardingManager.ShowStep(step);
                        }
                    });
                });
        }

        private void OnRequestGenerateText(string prompt, Option<string> previousText, CheetahContext context)
        {
            CheetahViewModel.SendUserPrompt(prompt, context, previousText);
        }

        private void OnInsertGeneratedText(GenerateTextResult result)
        {
            // The accepted-insert counter goes up before the insert is requested, whatever its
            // outcome.
            _context.BusinessMetricTracker.SessionMetrics.AlertsAcceptedGGOInserts.Increment();
            CheetahViewModel.InsertGeneratedText(result);

            _context.WebOnboardingOperations.UserInterfaceEvent(UIEventType.InsertGeneratedText);
        }

        private void OnCopyGeneratedText(string text, string contextId)
        {
            // Copy tracking and a "success" result run only when the clipboard write reports
            // success; otherwise a "fail" result is recorded.
            if (_clipboard.CopyTextToClipboard(text))
            {
                CheetahViewModel.UXInteractionTracker.TrackCopy(contextId);
                CheetahViewModel.CheetahMetricsTracker.CopyResult("success");
            }
            else
            {
                CheetahViewModel.CheetahMetricsTracker.CopyResult("fail");
            }
        }

        private void OnRephraseClicked(CheetahContext context, Option<string> previousText)
        {
            // Nothing happens when the context has no parent action; otherwise that action is
            // resent with the previous text and the context's state blob.
            context.ParentAction.Iter(actionInfo =>
            {
                CheetahViewModel.SendAction(actionInfo, previousText, context.StateBlob);
            });
        }

        private void OnSuggestedActionClicked(CheetahAction action, CheetahContext context, Option<string> previousText, IEnumerable<CheetahActionArg> args)
        {
            // Each argument the action defines but the user did not supply is added with an empty
            // value, matched by name. For example, definitions A and B with user args [B="x"] give
            // [A="", B="x"], with the defaults placed first.
            var defaultArgs = action.Args
                .Where(def => args.All(arg => arg.Name != def.Name))
                .Map(def => new CheetahActionArg(def.Name, string.Empty));

            var allArgs = defaultArgs.Concat(args);

            CheetahViewModel.SendAction(
                new CheetahActionInfo(action.Id, context.Id, allArgs),
                previousText,
                context.StateBlob);
        }

        private void OnSuggestedActionsShown()
        {
            // Deferred on the dispatcher, and the prompts onboarding step is shown only when the
            // initial suggested-actions control exists.
            _context.Dispatcher.InvokeAsync(
                () =>
                {
                    _context.AssistantWindow.GetMaybeCheetahInitialSuggestedActionsControl().Iter(targetElement =>
                    {
                        var step = CheetahOnboardingStepFactory.CreatePromptsStep(targetElement);
                        _context.InProductOnboardingManager.ShowStep(step);
                    });
                });
        }

        private void OnResultsWithSuggestedActionsShown()
        {
            _context.Dispatcher.InvokeAsync(
                () =>
                {
                    // The onboarding event is sent inside the dispatched action even if the
                    // suggested-actions control turns out to be missing and no review step is
                    // shown.
                    _context.WebOnboardingOperations.UserInterfaceEvent(UIEventType.ResultsWithSuggestedActionsShown);

                    _context.AssistantWindow.GetMaybeCheetahSuggestedActionsControl().Iter(targetElement =>
                    {
                        var step = CheetahOnboardingStepFactory.CreateReviewStep(targetElement);
                        _context.InProductOnboardingManager.ShowStep(step);
                    });
                });
        }
    }
}
