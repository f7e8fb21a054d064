using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Elvera.Branding;
using Elvera.Common.Batteries.Events;
using Elvera.Common.Reactive.Wrappers;
using Elvera.Domain.TextChecking.Cheetah.Models;
using Elvera.UI.Classic.Feedback;
using Elvera.UI.Classic.RevisionPopup.ViewModels;
using Elvera.UI.Classic.Settings.Interfaces;
using Elvera.UI.Common.Utils.Assets;
using Elvera.UI.Common.Utils.Commands;
using Elvera.Utils.Disposable;
using Elvera.Utils.Dispatching;
using LanguageExt;
using static LanguageExt.Prelude;

namespace Elvera.UI.Classic.Cheetah
{
    // The type, not the namespace Elvera.Voice that the lookup from here would find first.
    using Voice = Elvera.Domain.TextChecking.Cheetah.Models.Voice;

    /// <summary>
    /// The AI writing card. A prompt typed in it, or a suggested action clicked, asks for text; the
    /// text shows as it arrives, and once whole it can be inserted, rephrased or followed up by
    /// another prompt or action, whose text comes on top (back returns to the one before). The
    /// service's replies come on other threads and are shown on the dispatcher's.
    /// </summary>
    public class CheetahAssistantCardViewModel : ViewModelBase, IDisposable
    {
        private readonly DisposeBag _disposeBag = DisposeBag.Empty;
        private readonly IAssetManager _assetManager;
        private readonly IDispatcher _dispatcher;
        private readonly IDialectViewModel _dialectViewModel;
        private readonly IBrand _brand;
        private readonly Stack<CardText> _previousTexts = new Stack<CardText>();
        private Voice _voice = new Voice(string.Empty, new string[0], true, new Style[0], new string[0], None);
        private Option<CheetahContext> _sessionContext;
        private CardText _text;
        private string _prompt = string.Empty;
        private string _currentPrompt = string.Empty;
        private string _resultPreview = string.Empty;
        private string _errorMessage = string.Empty;
        private bool _isLoadState;
        private bool _hasResult;
        private bool _userHasPromptsRemaining = true;
        private IEnumerable<CheetahAction> _suggestedActions = new CheetahAction[0];
        private ICommand _sendPromptToAssistantCommand;
        private ICommand _insertGeneratedTextCommand;
        private ICommand _stopGenerateTextCommand;
        private ICommand _rephraseCommand;
        private ICommand _suggestedActionCommand;
        private ICommand _editVoiceFromBannerCommand;
        private ICommand _provideFeedbackCommand;
        private ICommand _reportOffensiveCommand;
        private ICommand _cheetahInputFieldClickedCommand;

        public CheetahAssistantCardViewModel(
            CheetahHeaderViewModel headerViewModel,
            IAssetManager assetManager,
            IDispatcher dispatcher,
            CheetahEntryPoint entryPoint,
            Option<string> selectedText,
            IObservable<string> errorStream,
            IObservable<Option<CheetahUsage>> usageObs,
            IDialectViewModel dialectViewModel,
            IBrand brand)
        {
            HeaderContent = headerViewModel;
            _assetManager = assetManager;
            _dispatcher = dispatcher;
            _dialectViewModel = dialectViewModel;
            _brand = brand;
            SelectedText = selectedText.IfNone(string.Empty);
            _disposeBag.Add(
                errorStream.SubscribeX(message => OnDispatcher(() =>
                {
                    ErrorMessage = message;
                    IsLoadState = false;
                })),
                usageObs.SubscribeX(usage => usage.Iter(value => OnDispatcher(() => UserHasPromptsRemaining = value.HasPromptsRemaining))));
        }

        public event Event<string, Option<string>, CheetahContext> RequestGenerateText;

        public event Event<GenerateTextResult> InsertGeneratedText;

        public event Event StopGenerateText;

        public event Event CheetahInputFieldClicked;

        public event Event<Voice> SendVoice;

        public event Event<CheetahAction, CheetahContext, Option<string>, IEnumerable<CheetahActionArg>> SuggestedActionClicked;

        public event Event<CheetahContext, Option<string>> RephraseActionClicked;

        /// <summary>
        /// The actions the session opens with are shown.
        /// </summary>
        public event Event SuggestedActionsShown;

        /// <summary>
        /// A result is shown with the actions it suggests next.
        /// </summary>
        public event Event ResultsShown;

        public event Event EditVoiceFromBannerClicked;

        public event Event<UserFeedbackSource> ProvideFeedbackClicked;

        /// <summary>
        /// The context's id of the text reported.
        /// </summary>
        public event Event<string> ReportOffensiveClicked;

        public CheetahHeaderViewModel HeaderContent { get; }

        /// <summary>
        /// The field's selection when the card opened; empty without one.
        /// </summary>
        public string SelectedText { get; }

        /// <summary>
        /// The prompt being typed.
        /// </summary>
        public string Prompt
        {
            get => _prompt;
            set => SetProperty(ref _prompt, value);
        }

        /// <summary>
        /// What the shown text was asked with: the prompt, or the action's label.
        /// </summary>
        public string CurrentPrompt
        {
            get => _currentPrompt;
            private set
            {
                SetProperty(ref _currentPrompt, value);
                HeaderContent.Title = value;
            }
        }

        /// <summary>
        /// The shown text as far as it has arrived.
        /// </summary>
        public string ResultPreview
        {
            get => _resultPreview;
            private set => SetProperty(ref _resultPreview, value);
        }

        public bool IsLoadState
        {
            get => _isLoadState;
            private set => SetProperty(ref _isLoadState, value);
        }

        /// <summary>
        /// The shown text is whole, so it can be inserted or rephrased.
        /// </summary>
        public bool HasResult
        {
            get => _hasResult;
            private set => SetProperty(ref _hasResult, value);
        }

        /// <summary>
        /// What went wrong with the last request; empty when nothing did.
        /// </summary>
        public string ErrorMessage
        {
            get => _errorMessage;
            private set => SetProperty(ref _errorMessage, value);
        }

        public bool UserHasPromptsRemaining
        {
            get => _userHasPromptsRemaining;
            private set => SetProperty(ref _userHasPromptsRemaining, value);
        }

        /// <summary>
        /// The actions the shown text's context suggests, or the session's before any text.
        /// </summary>
        public IEnumerable<CheetahAction> SuggestedActions
        {
            get => _suggestedActions;
            private set => SetProperty(ref _suggestedActions, value);
        }

        public ICommand SendPromptToAssistantCommand =>
            GetCommand(ref _sendPromptToAssistantCommand, SendPromptToAssistantExecute);

        public ICommand InsertGeneratedTextCommand => GetCommand(ref _insertGeneratedTextCommand,
            () => Result.Iter(result => InsertGeneratedText?.Invoke(result)));

        public ICommand StopGenerateTextCommand => GetCommand(ref _stopGenerateTextCommand, StopGenerateTextExecute);

        public ICommand RephraseCommand => GetCommand(ref _rephraseCommand,
            () => Optional(_text).Bind(text => text.Context).Iter(context => Ask(() => RephraseActionClicked?.Invoke(context, PreviousText))));

        /// <summary>
        /// The command parameter is the CheetahAction clicked; its arguments are left to their defaults.
        /// </summary>
        public ICommand SuggestedActionCommand => GetCommand(ref _suggestedActionCommand, parameter =>
        {
            if (parameter is CheetahAction action)
            {
                Ask(() => SuggestedActionClicked?.Invoke(action, FollowUpContext, ResultText, Enumerable.Empty<CheetahActionArg>()));
            }
        });

        public ICommand EditVoiceFromBannerCommand =>
            GetCommand(ref _editVoiceFromBannerCommand, () => EditVoiceFromBannerClicked?.Invoke());

        public ICommand ProvideFeedbackCommand =>
            GetCommand(ref _provideFeedbackCommand, () => ProvideFeedbackClicked?.Invoke(UserFeedbackSource.Cheetah));

        public ICommand ReportOffensiveCommand => GetCommand(ref _reportOffensiveCommand,
            () => Optional(_text).Bind(text => text.Context).Iter(context => ReportOffensiveClicked?.Invoke(context.Id)));

        public ICommand CheetahInputFieldClickedCommand =>
            GetCommand(ref _cheetahInputFieldClickedCommand, () => CheetahInputFieldClicked?.Invoke());

        /// <summary>
        /// The shown text's result, once whole.
        /// </summary>
        private Option<GenerateTextResult> Result => Optional(_text).Bind(text => text.Request.Result.Value);

        private Option<string> ResultText => Result.Map(_ => _text.Request.GetInsertionText());

        /// <summary>
        /// The text the shown one was made from: the one below it, or None for the field's.
        /// </summary>
        private Option<string> PreviousText =>
            _previousTexts.Count > 0 ? Some(_previousTexts.Peek().Request.GetInsertionText()) : None;

        /// <summary>
        /// A prompt or action follows up on the shown text's context, else on the session's.
        /// </summary>
        private CheetahContext FollowUpContext =>
            Optional(_text).Bind(text => text.Context)
                .IfNone(() => _sessionContext.IfNone(() => new CheetahContext(0, null, new CheetahAction[0], None, null)));

        /// <summary>
        /// Shows the request's text as it arrives. A whole text shown before stays below it, for
        /// back to return to; one that never came whole is replaced.
        /// </summary>
        public void OnGenerateTextRequest(GenerateTextRequest request)
        {
            _disposeBag.Add(request,
                request.TextPreview.SubscribeX(_ => OnDispatcher(() => ShowIfCurrent(request))),
                request.Result.SubscribeX(_ => OnDispatcher(() => ShowIfCurrent(request))));
            OnDispatcher(() =>
            {
                if (_text != null && _text.Request.Result.Value.IsSome)
                {
                    _previousTexts.Push(_text);
                }

                _text = new CardText(request);
                Show();
            });
        }

        /// <summary>
        /// The session's context gives the actions to start with; a result's, the actions after it.
        /// </summary>
        public void OnContextReceived(CheetahContext context) => OnDispatcher(() =>
        {
            var text = _previousTexts.Prepend(_text).FirstOrDefault(candidate => candidate?.Request.Id == context.PromptId);
            if (text != null)
            {
                text.Context = context;
                if (text == _text)
                {
                    Show();
                    if (HasResult && SuggestedActions.Any())
                    {
                        ResultsShown?.Invoke();
                    }
                }
            }
            else if (_text == null)
            {
                _sessionContext = context;
                SuggestedActions = context.Actions;
                if (context.Actions.Any())
                {
                    SuggestedActionsShown?.Invoke();
                }
            }
        });

        /// <summary>
        /// Back from a follow-up: the text below it shows again.
        /// </summary>
        public void OnNavigateBackFromFollowUp()
        {
            if (_previousTexts.Count > 0)
            {
                _text = _previousTexts.Pop();
                Show();
            }
        }

        /// <summary>
        /// The voice card starts from the voice last saved; saving it sends the voice on.
        /// </summary>
        public CheetahVoiceCardViewModel CreateCheetahVoiceCardViewModel(CheetahVoiceHeaderViewModel headerViewModel)
        {
            var voiceCard = new CheetahVoiceCardViewModel(headerViewModel, _voice, _assetManager, _dialectViewModel, _brand);
            voiceCard.SendVoice += OnVoiceSaved;
            return voiceCard;
        }

        public void Dispose()
        {
            _disposeBag.Dispose();
        }

        private void SendPromptToAssistantExecute()
        {
            // Sends the prompt as it stands, including an empty one, with no check here.
            var prompt = Prompt;
            Prompt = string.Empty;
            Ask(() => RequestGenerateText?.Invoke(prompt, ResultText, FollowUpContext));
        }

        /// <summary>
        /// The error shown goes before the request is out: the request's own error can come back
        /// before the card shows the request.
        /// </summary>
        private void Ask(Action request)
        {
            ErrorMessage = string.Empty;
            request();
        }

        private void StopGenerateTextExecute()
        {
            StopGenerateText?.Invoke();
            IsLoadState = false;
        }

        private void OnVoiceSaved(Voice voice)
        {
            // The saved voice names the choices only; the styles and roles to choose from stay.
            _voice = new Voice(voice.SelectedStyle, voice.SelectedTones, false, _voice.Styles, _voice.Roles, voice.SelectedRole);
            SendVoice?.Invoke(voice);
        }

        private void ShowIfCurrent(GenerateTextRequest request)
        {
            if (_text?.Request == request)
            {
                Show();
            }
        }

        private void Show()
        {
            CurrentPrompt = _text.Request.Prompt;
            HasResult = _text.Request.Result.Value.IsSome;
            ResultPreview = (HasResult ? _text.Request.GetInsertionText() : _text.Request.TextPreview.Value) ?? string.Empty;
            IsLoadState = !HasResult && ErrorMessage.Length == 0;
            SuggestedActions = _text.Context.Map(context => context.Actions).IfNone(new CheetahAction[0]);
            HeaderContent.IsBackButtonVisible = _previousTexts.Count > 0;
        }

        private void OnDispatcher(Action action) => _dispatcher.InvokeAsync(action);

        /// <summary>
        /// A text the card asked for: its request and, once the result came, its context.
        /// </summary>
        private sealed class CardText
        {
            public CardText(GenerateTextRequest request)
            {
                Request = request;
            }

            public GenerateTextRequest Request { get; }

            public Option<CheetahContext> Context { get; set; }
        }
    }
}
