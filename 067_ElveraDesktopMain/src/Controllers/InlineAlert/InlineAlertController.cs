using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using Elvera.Branding;
using Elvera.Common.Parallel.Tasks;
using Elvera.Desktop.Attachment.Focus;
using Elvera.Desktop.Core.InProductOnboarding;
using Elvera.Desktop.Core.Onboarding;
using Elvera.Desktop.Features;
using Elvera.Desktop.Gnar;
using Elvera.Desktop.Main.Alerts;
using Elvera.Desktop.Main.Controllers.Inline;
using Elvera.Desktop.Main.Controllers.OverlayMode;
using Elvera.Desktop.Main.Controllers.TouchTypist;
using Elvera.Desktop.Main.Controllers.VBars;
using Elvera.Desktop.Main.Domain;
using Elvera.Desktop.Main.Feedback;
using Elvera.Desktop.Main.Snippets;
using Elvera.Desktop.Main.UserInterface;
using Elvera.Desktop.Main.UserInterface.Assistant;
using Elvera.Desktop.Main.UserInterface.Fluid;
using Elvera.Desktop.Main.UserInterface.Fluid.ViewModels;
using Elvera.Desktop.Main.UserInterface.InlineCard;
using Elvera.Desktop.Core;
using Elvera.Domain.Models.Suggestions;
using Elvera.Domain.TextChecking.Suggestions.Feedback;
using Elvera.Env.PInvoke;
using Elvera.Env.Utils.Clipboards;
using Elvera.Services.Auth.Interfaces;
using Elvera.Services.CoreApi.CheckingService.Models;
using Elvera.UI.Classic.InlineCard.ViewModels;
using Elvera.UI.Common.Utils.Assets;
using Elvera.UI.Common.Utils.Commands;
using Elvera.UI.Common.Views;
using Elvera.UI.SDUI;
using Elvera.Utils;
using Elvera.Utils.Dispatching;
using LanguageExt;

namespace Elvera.Desktop.Main.Controllers.InlineAlert
{
    /// <summary>
    /// Opens the inline card of the hovered or clicked alert in a card window under its underline,
    /// and hands the user's actions on it to the listener, which then ends the card; the card's way
    /// into the assistant switches the overlay. Over the touch typist's hint, the card shows the
    /// hint's rewrite, which the touch typist applies or puts away.
    /// </summary>
    internal sealed class InlineAlertController : IInlineAlertController
    {
        private readonly IInlineAlertControllerListener _listener;
        private readonly IFluidWindowViewModel _fluidWindowViewModel;
        private readonly HighlightGroupBaseViewModel _hoveredGroup;
        private readonly IWindowFactory _windowFactory;
        private readonly IDispatcher _dispatcher;
        private readonly IOverlayModeSwitcher _overlayModeSwitcher;
        private readonly EitherTouchTypistControllerFactory _touchTypistController;
        private ICardWindow? _window;
        private InlineAlertCardViewModel? _card;

        public InlineAlertController(
            IInlineAlertControllerListener listener,
            IAlerts alerts,
            ISDUIApplication sduiApplication,
            IDispatcher dispatcher,
            IFluidWindowViewModel fluidWindowViewModel,
            IFluidWindow fluidWindow,
            HighlightGroupBaseViewModel hoveredGroup,
            IHighlightBoxView? hoveredHighlightBoxView,
            IHighlightBoxView? hoveredGroupView,
            IElementInfo elementInfo,
            IOverlayModeSwitcher overlayModeSwitcher,
            ISettingsController settingsController,
            IFeedbackController feedbackController,
            IFeatureAvailabilityProvider featureAvailabilityProvider,
            IWindowFactory windowFactory,
            ITaskRunner taskRunner,
            IAssetManager assetManager,
            IWebOnboardingOperations webOnboardingOperations,
            ICommonSettingsProvider commonSettingsProvider,
            IBusinessMetricTracker businessMetricTracker,
            IInProductOnboardingManager inProductOnboardingManager,
            IAssistantWindowBase assistantWindow,
            IAuthManager authManager,
            ISignedOutStateProvider signedOutStateProvider,
            IActiveCheckingContext activeCheckingContext,
            Option<CapiSessionUuid> sessionId,
            IVBarsController vBarsController,
            ICapiFeedbackServiceProvider capiFeedbackServiceProvider,
            UserInteractionType interactionType,
            IClipboard clipboard,
            EitherTouchTypistControllerFactory touchTypistController,
            ISnippetManager snippetManager,
            IWinApi winApi,
            IBrand brand)
        {
            _listener = listener;
            _dispatcher = dispatcher;
            _fluidWindowViewModel = fluidWindowViewModel;
            _hoveredGroup = hoveredGroup;
            _windowFactory = windowFactory;
            _overlayModeSwitcher = overlayModeSwitcher;
            _touchTypistController = touchTypistController;
        }

        /// <summary>
        /// The card shown, while it is open.
        /// </summary>
        public InlineAlertCardViewModel? Card => _card;

        public void OnStart()
        {
            if (_hoveredGroup is TouchTypistHintViewModel hint)
            {
                _touchTypistController.Instance.IfRight(controller => ShowRewrite(hint, controller));
                return;
            }

            if (_hoveredGroup is not HighlightGroupAlertViewModel alertGroup)
            {
                return;
            }

            _card = new InlineAlertCardViewModel(alertGroup.Alert);
            _card.Accepted += OnAccepted;
            _card.Dismissed += OnDismissed;
            _card.AddedToDictionary += OnAddedToDictionary;
            _card.AssistantRequested += OnAssistantRequested;
            ShowCard(_card);
        }

        public void OnStop()
        {
            if (_card != null)
            {
                _card.Accepted -= OnAccepted;
                _card.Dismissed -= OnDismissed;
                _card.AddedToDictionary -= OnAddedToDictionary;
                _card.AssistantRequested -= OnAssistantRequested;
                _card = null;
            }

            if (_hoveredGroup is TouchTypistHintViewModel hint)
            {
                hint.IsExtendedHint = false;
            }

            _dispatcher.InvokeAsync(() =>
            {
                _window?.CloseAnimated();
                _window = null;
            });
        }

        /// <summary>
        /// The hint grows while the pointer is over it, and its card shows the rewrite (087's view
        /// model, which holds WPF text).
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ShowRewrite(TouchTypistHintViewModel hint, ITouchTypistController controller) =>
            controller.Rewrite.Iter(rewrite =>
            {
                hint.UserEngaged = true;
                hint.IsExtendedHint = true;
                ShowCard(new TouchTypistViewModel(rewrite,
                    new ActionCommand(() => Finish(controller.Apply)),
                    new ActionCommand(() => Finish(controller.Dismiss))));
            });

        private void Finish(System.Action touchTypistAction)
        {
            touchTypistAction();
            _listener.OnFinished();
        }

        private void ShowCard(object card)
        {
            var windowViewModel = new CardWindowViewModel { Location = CardLocation(), CardContentViewModel = card };
            _dispatcher.InvokeAsync(() =>
            {
                _window = _windowFactory.CreateCardWindow();
                _window.DataContext = windowViewModel;
                _window.ShowAnimated();
            });
        }

        /// <summary>
        /// Under the underline's last rectangle, on the screen.
        /// </summary>
        private Point CardLocation()
        {
            var bounds = _fluidWindowViewModel.Bounds;
            var origin = bounds.IsEmpty ? new Point() : bounds.TopLeft;
            return _hoveredGroup.ScaledRectangles.Count == 0
                ? origin
                : new Point(origin.X + _hoveredGroup.ScaledRectangles.Last().Left, origin.Y + _hoveredGroup.ScaledRectangles.Last().Bottom);
        }

        private void OnAccepted(Suggestion suggestion)
        {
            var alert = _card!.Alert;
            _listener.OnRegisterApplySuggestion(alert);
            _listener.OnApplySuggestion(suggestion);
            _listener.OnFinished();
        }

        private void OnDismissed()
        {
            _listener.OnDismiss(_card!.Alert, FeedbackOrigin.Hideish);
            _listener.OnFinished();
        }

        private void OnAddedToDictionary()
        {
            _listener.OnAddToDictionary(_card!.Alert);
            _listener.OnFinished();
        }

        /// <summary>
        /// The overlay leaves the inline cards for the assistant, which closes this card.
        /// </summary>
        private void OnAssistantRequested() => _overlayModeSwitcher.OpenAssistant(_card!.Alert);
    }
}
