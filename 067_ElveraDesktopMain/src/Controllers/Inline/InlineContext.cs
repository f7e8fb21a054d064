using Elvera.Branding;
using Elvera.Common.Parallel.Tasks;
using Elvera.Desktop.Attachment.Focus;
using Elvera.Desktop.Core;
using Elvera.Desktop.Core.InProductOnboarding;
using Elvera.Desktop.Core.Onboarding;
using Elvera.Desktop.Features;
using Elvera.Desktop.Gnar;
using Elvera.Desktop.Main.Alerts;
using Elvera.Desktop.Main.Controllers.OverlayMode;
using Elvera.Desktop.Main.Controllers.TouchTypist;
using Elvera.Desktop.Main.Controllers.VBars;
using Elvera.Desktop.Main.Domain;
using Elvera.Desktop.Main.Feedback;
using Elvera.Desktop.Main.Snippets;
using Elvera.Desktop.Main.UserInterface;
using Elvera.Desktop.Main.UserInterface.Assistant;
using Elvera.Desktop.Main.UserInterface.Fluid;
using Elvera.Env.PInvoke;
using Elvera.Env.Utils.Clipboards;
using Elvera.Services.Auth.Interfaces;
using Elvera.UI.Common.Utils.Assets;
using Elvera.UI.SDUI;
using Elvera.Utils.Dispatching;
using Elvera.Desktop.Main.UserInterface.Fluid.ViewModels;

namespace Elvera.Desktop.Main.Controllers.Inline
{
    /// <summary>
    /// What the inline states share: the attached field's alerts and overlay, and the app's
    /// services. The overlay's inline state makes it from its own context.
    /// </summary>
    internal sealed class InlineContext
    {
        public IAlerts Alerts { get; init; }
        public ISDUIApplication SDUIApplication { get; init; }
        public IDispatcher Dispatcher { get; init; }
        public ITaskRunner TaskRunner { get; init; }
        public IFluidWindowViewModel FluidWindowViewModel { get; init; }
        public IFluidWindow FluidWindow { get; init; }
        public IHighlightsProvider HighlightsProvider { get; init; }
        public IElementInfo ElementInfo { get; init; }
        public IOverlayModeSwitcher OverlayModeSwitcher { get; init; }
        public ISettingsController SettingsController { get; init; }
        public IFeedbackController FeedbackController { get; init; }
        public IFeatureAvailabilityProvider FeatureAvailabilityProvider { get; init; }
        public IWindowFactory WindowFactory { get; init; }
        public IAssetManager AssetManager { get; init; }
        public IWebOnboardingOperations WebOnboardingOperations { get; init; }
        public ICommonSettingsProvider CommonSettingsProvider { get; init; }
        public IBusinessMetricTracker BusinessMetricTracker { get; init; }
        public IInProductOnboardingManager InProductOnboardingManager { get; init; }
        public IAssistantWindowBase AssistantWindow { get; init; }
        public IAuthManager AuthManager { get; init; }
        public ISignedOutStateProvider SignedOutStateProvider { get; init; }
        public IActiveCheckingContext ActiveCheckingContext { get; init; }
        public IVBarsController VBarsController { get; init; }
        public ICapiFeedbackServiceProvider CapiFeedbackServiceProvider { get; init; }
        public IClipboard Clipboard { get; init; }
        public EitherTouchTypistControllerFactory TouchTypistController { get; init; }
        public ISnippetManager SnippetManager { get; init; }
        public IWinApi WinApi { get; init; }
        public IBrand Brand { get; init; }
    }
}
