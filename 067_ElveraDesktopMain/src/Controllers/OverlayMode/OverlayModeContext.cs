using Elvera.Branding;
using Elvera.Domain.Application.View.Cheetah;
using Elvera.Common.Parallel.Tasks;
using Elvera.Desktop.Attachment.EditField;
using Elvera.Desktop.Attachment.Focus;
using Elvera.Desktop.Core;
using Elvera.Desktop.Core.Accessibility;
using Elvera.Desktop.Core.InProductOnboarding;
using Elvera.Desktop.Core.Onboarding;
using Elvera.Desktop.Features;
using Elvera.Desktop.Gnar;
using Elvera.Desktop.Main.Alerts;
using Elvera.Desktop.Main.Controllers.ActiveButton;
using Elvera.Desktop.Main.Controllers.AssistantMode;
using Elvera.Desktop.Main.Controllers.Cheetah;
using Elvera.Desktop.Main.Controllers.Inline;
using Elvera.Desktop.Main.Controllers.TouchTypist;
using Elvera.Desktop.Main.Controllers.VBars;
using Elvera.Desktop.Main.Domain;
using Elvera.Desktop.Main.Domain.ToneDetector;
using Elvera.Desktop.Main.Feedback;
using Elvera.Desktop.Main.Highlights;
using Elvera.Desktop.Main.Premium;
using Elvera.Desktop.Main.Snippets;
using Elvera.Desktop.Main.UserInterface;
using Elvera.Desktop.Main.UserInterface.Assistant;
using Elvera.Desktop.Main.UserInterface.Assistant.ViewModels;
using Elvera.Desktop.Main.UserInterface.Fluid;
using Elvera.Desktop.Main.Utils;
using Elvera.Env.PInvoke;
using Elvera.Env.Utils.Clipboards;
using Elvera.Services.Auth.Interfaces;
using Elvera.UI.Classic.Options;
using Elvera.UI.Classic.Settings.Interfaces;
using Elvera.UI.Common.Utils.Assets;
using Elvera.UI.SDUI;

using Elvera.Utils.Dispatching;
using Elvera.Desktop.Main.UserInterface.Fluid.ViewModels;

namespace Elvera.Desktop.Main.Controllers.OverlayMode
{
    /// <summary>
    /// What the overlay's states share while the app is attached to one field: the field and its
    /// checking, its alerts and overlay windows, and the app's services. Every transition builds
    /// a new state, and each receives this context.
    /// </summary>
    internal sealed class OverlayModeContext
    {
        // The attached field.
        public IElementFocusInfo ElementFocusInfo { get; init; }
        public IEditFieldController EditFieldController { get; init; }
        public IActiveCheckingContext ActiveCheckingContext { get; init; }
        public IAlerts Alerts { get; init; }
        public IHighlightsProvider HighlightsProvider { get; init; }
        public IHighlights Highlights { get; init; }
        public IFluidWindowViewModel FluidWindowViewModel { get; init; }
        public IFluidWindow FluidWindow { get; init; }
        public IActiveGButtonController ActiveGButtonController { get; init; }

        // The app's windows and their view models.
        public IWindowFactory WindowFactory { get; init; }
        public IAssistantWindowBase AssistantWindow { get; init; }
        public IAssistantWindowViewModel AssistantWindowViewModel { get; init; }
        public IDomainAssistantViewModel AssistantViewModel { get; init; }
        public IOptionsViewModelProvider OptionsViewModelProvider { get; init; }

        // The app's services.
        public IDispatcher Dispatcher { get; init; }
        public ITaskRunner TaskRunner { get; init; }
        public IBusinessMetricTracker BusinessMetricTracker { get; init; }
        public IFeatureAvailabilityProvider FeatureAvailabilityProvider { get; init; }
        public IAuthManager AuthManager { get; init; }
        public IPremiumManager PremiumManager { get; init; }
        public IWebOnboardingOperations WebOnboardingOperations { get; init; }
        public IInProductOnboardingManager InProductOnboardingManager { get; init; }
        public ICommonSettingsProvider CommonSettingsProvider { get; init; }
        public ILongFormSettingsProvider LongFormSettingsProvider { get; init; }
        public IAssistantModeProvider AssistantModeProvider { get; init; }
        public IAssetManager AssetManager { get; init; }
        public IBrand Brand { get; init; }
        public IDialectViewModel DialectViewModel { get; init; }
        public IClipboard Clipboard { get; init; }
        public IWinApi WinApi { get; init; }
        public IEmotionController EmotionController { get; init; }
        public IDomainToneDetectorViewModel ToneDetectorViewModel { get; init; }
        public IAddressedSuggestionCounter AddressedSuggestionsCounter { get; init; }
        public ITextLengthProvider TextLengthProvider { get; init; }
        public IFeedbackController FeedbackController { get; init; }
        public ISettingsController SettingsController { get; init; }
        public ISignedOutStateProvider SignedOutStateProvider { get; init; }
        public IHotkeyController HotkeyController { get; init; }
        public IKeyboardShortcutProvider Hotkeys { get; init; }
        public IDocumentRangeProcessingController DocumentRangeProcessingController { get; init; }
        public ISnippetManager SnippetManager { get; init; }
        public IOverlayModeSwitcher OverlayModeSwitcher { get; init; }

        // Server-driven cards.
        public ISDUIApplication SDUIApplication { get; init; }
        public ISDUIControlProvider SDUIControlProvider { get; init; }
        public ISDUIActionsProvider SDUIActionsProvider { get; init; }
        public ISDUINativeControlFactory SDUINativeControlFactory { get; init; }
        public IInitialCardDecider InitialCardDecider { get; init; }

        // Writing aids.
        public ICheetahControllersContext CheetahControllersContext { get; init; }
        public IVBarsController VBarsController { get; init; }
        public ICapiFeedbackServiceProvider CapiFeedbackServiceProvider { get; init; }
        public EitherTouchTypistControllerFactory TouchTypistController { get; init; }
        public ISidelinesController SidelinesController { get; init; }

        public InlineContext CreateInlineContext() => new InlineContext
        {
            Alerts = Alerts,
            SDUIApplication = SDUIApplication,
            Dispatcher = Dispatcher,
            TaskRunner = TaskRunner,
            FluidWindowViewModel = FluidWindowViewModel,
            FluidWindow = FluidWindow,
            HighlightsProvider = HighlightsProvider,
            ElementInfo = ElementFocusInfo.Info,
            OverlayModeSwitcher = OverlayModeSwitcher,
            SettingsController = SettingsController,
            FeedbackController = FeedbackController,
            FeatureAvailabilityProvider = FeatureAvailabilityProvider,
            WindowFactory = WindowFactory,
            AssetManager = AssetManager,
            WebOnboardingOperations = WebOnboardingOperations,
            CommonSettingsProvider = CommonSettingsProvider,
            BusinessMetricTracker = BusinessMetricTracker,
            InProductOnboardingManager = InProductOnboardingManager,
            AssistantWindow = AssistantWindow,
            AuthManager = AuthManager,
            SignedOutStateProvider = SignedOutStateProvider,
            ActiveCheckingContext = ActiveCheckingContext,
            VBarsController = VBarsController,
            CapiFeedbackServiceProvider = CapiFeedbackServiceProvider,
            Clipboard = Clipboard,
            TouchTypistController = TouchTypistController,
            SnippetManager = SnippetManager,
            WinApi = WinApi,
            Brand = Brand,
        };
    }
}
