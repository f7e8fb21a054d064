using System;
using Elvera.Common.Logging;
using Elvera.Common.Parallel.Tasks;
using Elvera.Desktop.Attachment.Focus;
using Elvera.Desktop.Main.Controllers.OverlayMode.States;
using Elvera.Desktop.Main.UserInterface.Fluid.ViewModels;
using Elvera.Domain.Models.Suggestions;
using Elvera.Utils.Disposable;
using Elvera.Utils.Dispatching;
using Elvera.Utils.StateMachine;
using Elvera.WebUI.ConnectorHostInboundNativeUX;
using LanguageExt;

namespace Elvera.Desktop.Main.Controllers.OverlayMode
{
    /// <summary>
    /// Attaches the app to the text field that has the focus and runs the overlay's modes over it:
    /// inline underlines first, then what the user opens. Focus changes arrive from focus tracking;
    /// the user's clicks and hotkeys arrive from the overlay's windows. Everything runs on the UI
    /// thread's dispatcher.
    /// </summary>
    internal sealed class OverlayModeController : IOverlayModeSwitcher, IDisposable
    {
        private static readonly ILogger _logger = LoggingManager.GetLogger<OverlayModeController>();
        private readonly FocusTracker _focusTracker;
        private readonly Func<FocusedElement, FieldAttachment> _attach;
        private readonly IDispatcher _dispatcher;
        private readonly StateMachine<State> _stateMachine;
        private Option<FieldAttachment> _attachment;

        public OverlayModeController(FocusTracker focusTracker, Func<FocusedElement, FieldAttachment> attach,
            IDispatcher dispatcher, ITaskRunner taskRunner)
        {
            _focusTracker = focusTracker;
            _attach = attach;
            _dispatcher = dispatcher;
            _stateMachine = new StateMachine<State>(dispatcher, taskRunner, new StateFinal());
        }

        /// <summary>
        /// The overlay's context for the attached field, while there is one.
        /// </summary>
        public Option<OverlayModeContext> Context => _attachment.Map(attachment => attachment.Context);

        /// <summary>
        /// The overlay's mode now: inline, assistant, Cheetah, disabled, or final while detached.
        /// </summary>
        internal State CurrentState => _stateMachine.CurrentState;

        public void Start()
        {
            _focusTracker.FocusedElementChanged += OnFocusedElementChanged;
            _focusTracker.Start();
        }

        public void Dispose()
        {
            _focusTracker.FocusedElementChanged -= OnFocusedElementChanged;
            _focusTracker.Dispose();
            Detach();
        }

        public void OnGButtonClick() => Transition(x => x.OnGButtonClick());

        public void OnAlertClicked(RenderableAlert alert) => Transition(x => x.OnAlertClicked(alert));

        public void OnCheetahButtonClick() => Transition(x => x.OnCheetahButtonClick());

        public void OnAssistantHide() => Transition(x => x.OnAssistantHide());

        public void OnEmotionButtonClick() => Transition(x => x.OnEmotionButtonClick());

        public void OnDisableAssistantButtonClick() => Transition(x => x.OnDisableAssistantButtonClick());

        public void OnSnippetTrigger(int triggeringSymbolPosition, string searchPattern) =>
            Transition(x => x.OnSnippetTrigger(triggeringSymbolPosition, searchPattern));

        public void OnRevisionAssistantStateChanged(RevisionAssistantState state) =>
            Transition(x => x.OnRevisionAssistantStateChanged(state));

        public void OpenAssistant(RenderableAlert alert) =>
            _attachment.Iter(attachment => Transition(_ => new StateAssistant(attachment.Context, Option<RenderableAlert>.Some(alert))));

        private void Transition(Func<State, State?> transition) =>
            _dispatcher.InvokeAsync(() => _stateMachine.Transition(transition!));

        private void OnFocusedElementChanged(Option<FocusedElement> focused) =>
            _dispatcher.InvokeAsync(() =>
            {
                Detach();
                focused.Iter(Attach);
            });

        private void Attach(FocusedElement element)
        {
            try
            {
                var attachment = _attach(element);
                attachment.Resources.Add(ListenToControls(attachment.Context));
                _attachment = attachment;
                _stateMachine.Transition(_ => new StateInline(attachment.Context));
            }
            catch (Exception e)
            {
                _logger.Error(e, "Cannot attach to the focused field");
            }
        }

        /// <summary>
        /// The overlay's own controls over the field: the G button and the buttons beside it, the
        /// underlines' clicks, the snippet trigger typed in the field.
        /// </summary>
        private IDisposable ListenToControls(OverlayModeContext context)
        {
            var gButton = context.ActiveGButtonController.Context.ActiveGButtonViewModel;
            gButton.Clicked += OnGButtonClick;
            gButton.EmotionClicked += OnEmotionButtonClick;
            gButton.CheetahClicked += OnCheetahButtonClick;
            gButton.DisableClicked += OnDisableAssistantButtonClick;
            context.FluidWindow.AlertMouseClick += OnAlertMouseClick;
            context.SnippetManager.SnippetTriggered += OnSnippetTrigger;
            return Disposable.Create(() =>
            {
                gButton.Clicked -= OnGButtonClick;
                gButton.EmotionClicked -= OnEmotionButtonClick;
                gButton.CheetahClicked -= OnCheetahButtonClick;
                gButton.DisableClicked -= OnDisableAssistantButtonClick;
                context.FluidWindow.AlertMouseClick -= OnAlertMouseClick;
                context.SnippetManager.SnippetTriggered -= OnSnippetTrigger;
            });
        }

        private void OnAlertMouseClick(HighlightGroupAlertViewModel group) => OnAlertClicked(group.Alert);

        private void Detach()
        {
            _stateMachine.Transition(x => x.OnStop());
            _attachment.Iter(attachment => attachment.Dispose());
            _attachment = Option<FieldAttachment>.None;
        }
    }
}
