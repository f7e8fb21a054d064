/*
 * Shows either the web onboarding window or the native one, one at a time, and reports their
 * lifecycle through events. Showing one kind closes the other first. The Closing event of either
 * window runs OnClose, which drops both references and raises LocationChanged with None and then
 * Hiding. While the web window is open, its position, shifted down by the container margin, is
 * published through LocationChanged. The constructor subscribes to that event, so CurrentLocation
 * always mirrors the last value. A missing WebView2 runtime, or a WebView2 error from the window,
 * is reported as WebOnboardingInitializationError.
 */
using System.ComponentModel;
using Elvera.Common.Batteries.Events;
using Elvera.Desktop.Core;
using Elvera.Desktop.Onboarding;
using Elvera.Desktop.UI.Onboarding.ViewModels;
using Elvera.Desktop.UI.Onboarding.WebOnboarding;
using Elvera.Desktop.UI.Onboarding.WebOnboarding.Interfaces;
using Elvera.Utils.Disposable;
using LanguageExt;
using NLog;
using static LanguageExt.Prelude;

namespace Elvera.Desktop.UI.Onboarding
{
    /// <summary>
    ///   Allow showing WebOnboardingWindow and OnboardingWindow
    /// </summary>
    public class OnboardingWindowPresenter : IOnboardingPresenter, IWebOnboardingPresenter, INativeOnboardingPresenter
    {
        private static readonly Logger _logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// This margin is added to the web window's Top before publishing; a window at Left 300,
        /// Top 100 is reported at (300, 124).
        /// </summary>
        private const double _webViewContainerMarginTop = 24d;

        private readonly ICoreSettingsProvider _coreSettingsProvider;

        private readonly WebOnboardingViewModel _webOnboardingViewModel;

        private OnboardingWindow? _nativeOnboardingWindow;

        private WebOnboardingWindow? _webOnboardingWindow;

        public event Event? WebOnboardingInitializationError;

        public event Event? Hiding;
        
        public event Event<Option<Utils.Location<double>>>? LocationChanged;

        public Option<Utils.Location<double>> CurrentLocation { get; private set; }

        public bool IsOnboardingVisible =>
            _webOnboardingWindow?.IsVisible == true ||
            _nativeOnboardingWindow?.IsVisible == true;

        public OnboardingWindowPresenter(Utils.WebHelper webHelper,
            IOnboardingUriProvider uriProvider,
            IWebToNetCommunicator communicator,
            ICoreSettingsProvider coreSettingsProvider)
        {
            _coreSettingsProvider = coreSettingsProvider;
            _webOnboardingViewModel = new WebOnboardingViewModel(webHelper, uriProvider, communicator);

            LocationChanged += (newLocation) =>
            {
                this.CurrentLocation = newLocation;
            };
        }

        public void ShowWebOnboarding()
        {
            // Without WebView2 the method returns before touching any window, so an open native
            // window stays open and only the error event reports the failure.
            if (!_coreSettingsProvider.IsWebView2Installed)
            {
                _logger.Warn($"{nameof(WebOnboarding)}. WebView2 is not installed.");
                RaiseWebOnboardingInitializationError();

                return;
            }

            // Closing the native window here runs OnClose through its Closing handler, so Hiding
            // and LocationChanged(None) fire before the web window appears.
            UnsubscribeNativeOnboardingWindow(true);

            _webOnboardingWindow = new WebOnboardingWindow(_webOnboardingViewModel);
            _webOnboardingWindow.Closing += OnClose;
            _webOnboardingWindow.WebViewContainerWebView2Error += OnWebViewContainerWebView2Error;
            _webOnboardingWindow.LocationChanged += WebOnboardingWindowOnLocationChanged;
            _webOnboardingWindow.Show();
            _webOnboardingWindow.Activate();

            LocationChanged?.Invoke(Utils.Location.CreateFromDouble(_webOnboardingWindow.Left, _webOnboardingWindow.Top + _webViewContainerMarginTop));;
        }

        public void ActivateWebOnboarding()
        {
            // A web window must be open; with none, the null-forgiving access throws
            // NullReferenceException.
            _webOnboardingWindow!.ActivateWithHack();
        }

        public void ShowNativeOnboarding(OnboardingViewModel nativeOnboardingViewModel)
        {
            UnsubscribeWebOnboardingWindow(true);

            _nativeOnboardingWindow = new OnboardingWindow(nativeOnboardingViewModel);
            _nativeOnboardingWindow.Closing += OnClose;
            _nativeOnboardingWindow.Show();
            _nativeOnboardingWindow.Activate();
        }

        public void Hide()
        {
            // Each Close raises Closing, so OnClose still runs and raises LocationChanged(None)
            // and Hiding. By then both fields are already null, so it does nothing more.
            UnsubscribeWebOnboardingWindow(true);
            UnsubscribeNativeOnboardingWindow(true);
        }

        private void WebOnboardingWindowOnLocationChanged(object? sender, System.EventArgs e)
        {
            LocationChanged?.Invoke(Utils.Location.CreateFromDouble(_webOnboardingWindow!.Left, _webOnboardingWindow.Top + _webViewContainerMarginTop));
        }

        private void OnClose(object target, CancelEventArgs eventArgs)
        {
            // Called with close false because the window is already closing. Clearing the fields
            // stops IsOnboardingVisible and later show calls from seeing it.
            UnsubscribeWebOnboardingWindow(false);
            UnsubscribeNativeOnboardingWindow(false);

            LocationChanged?.Invoke(None);
            Hiding?.Invoke();
        }

        private void RaiseWebOnboardingInitializationError()
        {
            var handler = WebOnboardingInitializationError;

            handler?.Invoke();
        }

        private void OnWebViewContainerWebView2Error(object? sender, WebView2ErrorType e)
        {
            RaiseWebOnboardingInitializationError();
        }

        private void UnsubscribeWebOnboardingWindow(bool close = true)
        {
            if (_webOnboardingWindow == null)
            {
                return;
            }

            // The field is cleared before Close, so the OnClose that Close triggers finds null and
            // returns at once instead of closing the window again.
            var window = _webOnboardingWindow;
            _webOnboardingWindow = null;

            if (close)
            {
                window.Close();
            }

            // Handlers are detached only after Close, which is why OnClose still runs for a window
            // closed from here.
            window.Closing -= OnClose;
            window.WebViewContainerWebView2Error -= OnWebViewContainerWebView2Error;
            window.LocationChanged -= WebOnboardingWindowOnLocationChanged;
        }

        private void UnsubscribeNativeOnboardingWindow(bool close = true)
        {
            if (_nativeOnboardingWindow == null)
            {
                return;
            }

            var window = _nativeOnboardingWindow;
            _nativeOnboardingWindow = null;

            if (close)
            {
                window.Close();
            }

            window.Closing -= OnClose;
        }
    }
}
