/*
 * Hosts a WebView2 supplied by an IWebViewInjector and connects it to an IWebToNetCommunicator.
 * InitializeWebView places the view and completes _webViewInjected. The Loaded handler awaits that
 * task, subscribes to the view's events and navigates to the onboarding location; SendMessage and
 * OnNavigationCompleted await the same task. Navigations away from that location and new-window
 * requests are cancelled and passed to OpenBrowserCommand. JSON from the page goes to
 * Communicator.Send, and text from Communicator.Receive is posted back to the page. Failures are
 * raised as WebView2Error, and Dispose runs the teardown collected in _disposables.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using Elvera.Common.Logging;
using Elvera.Desktop.UI.Onboarding.WebOnboarding.Dummy;
using Elvera.Desktop.UI.Onboarding.WebOnboarding.Interfaces;
using Elvera.Desktop.UI.Onboarding.WebOnboarding.Messages;
using Elvera.Desktop.WebView.Initialization;
using Elvera.Desktop.WebView.Interfaces;
using Elvera.Utils;
using Elvera.Utils.Disposable;
using Microsoft.Web.WebView2.Core;
using Microsoft.Web.WebView2.Wpf;

namespace Elvera.Desktop.UI.Onboarding.WebOnboarding;

public partial class WebViewContainer : IDisposable
{
    /// <summary>
    /// Communicator, UriProvider and OpenBrowserCommand are dependency properties so that the
    /// hosting XAML can bind them.
    /// </summary>
    public static readonly DependencyProperty CommunicatorProperty =
        DependencyProperty.Register("Communicator", typeof(IWebToNetCommunicator), typeof(WebViewContainer));

    public static readonly DependencyProperty UriProviderProperty =
        DependencyProperty.Register("UriProvider", typeof(IOnboardingUriProvider), typeof(WebViewContainer));
    
    public static readonly DependencyProperty OpenBrowserCommandProperty =
        DependencyProperty.Register("OpenBrowserCommand", typeof(ICommand), typeof(WebViewContainer));

    private static readonly ILogger _logger = LoggingManager.GetLogger<WebViewContainer>();
    /// <summary>
    /// Stays null until SetWebViewSubscriptions runs, so calling Dispose before the view is loaded
    /// does nothing.
    /// </summary>
    private DisposeBag? _disposables;
    private int _heightInScreenCoordinates;
    private int _top;
    private HwndSource? _hwndSource;
    /// <summary>
    /// Starts at 1, so the height is taken unscaled until Container_OnLoaded reads the real DPI.
    /// </summary>
    private double _dpiScaleY = 1d;

    /// <summary>
    /// Completed once by InitializeWebView: with the result on success, or cancelled otherwise.
    /// Awaiting a cancelled task throws, and each awaiter catches that and logs it.
    /// </summary>
    private readonly TaskCompletionSource<WebViewSucceededInjectionResult>
        _webViewInjected = new();

    /// <summary>
    /// NavigationId of the last non-redirected navigation that passed the external-link check. A
    /// value of 0 means none has started, which OnNavigationCompleted treats as no match.
    /// </summary>
    private ulong _webOnboardingLocationNavigationId;
    
    public WebViewContainer()
    {
        // Placeholder providers are set before InitializeComponent, so bindings applied from XAML
        // replace them.
        UriProvider = new DummyUriProvider();
        Communicator = new DummyCommunicator();
        InitializeComponent();
    }

    public event EventHandler<WebView2ErrorType>? WebView2Error;
    
    public IOnboardingUriProvider UriProvider
    {
        get => (IOnboardingUriProvider)GetValue(UriProviderProperty);
        set => SetValue(UriProviderProperty, value);
    }
    
    public IWebToNetCommunicator Communicator
    {
        get => (IWebToNetCommunicator)GetValue(CommunicatorProperty);
        set => SetValue(CommunicatorProperty, value);
    }

    public ICommand? OpenBrowserCommand
    {
        get => (ICommand?)GetValue(OpenBrowserCommandProperty);
        set => SetValue(OpenBrowserCommandProperty, value);
    }

    private Task<WebViewSucceededInjectionResult> WebViewInjection => _webViewInjected.Task;

    public async Task InitializeWebView(IWebViewInjector webViewInjector)
    {
        try
        {
            // The callback puts the view into Container as soon as the injector supplies it,
            // before the result is known.
            var result = await webViewInjector
                .Inject(webView =>
                {
                    Container.Child = webView;
                    return true;
                });
            if (result is WebViewSucceededInjectionResult succeededResult)
            {
                _webViewInjected.SetResult(succeededResult);
                return;
            }
                
            // Any result other than success cancels the task, so awaiters stop waiting and take
            // their exception path.
            _webViewInjected.SetCanceled();
        }
        catch (Exception e)
        {
            // Logged and raised as InitializationError instead of propagating, because the window
            // starts this method without awaiting it.
            _logger.Warn(e, "WebOnboarding. Error. WebView initialization error");
            RaiseWebView2Error(WebView2ErrorType.InitializationError);
        }
    }

    public void Dispose() => _disposables?.Dispose();

    /// <summary>
    /// This is async void, so every failure, including a cancelled injection task, must be caught
    /// here or it would reach the dispatcher unhandled.
    /// </summary>
    private async void Container_OnLoaded(object sender, RoutedEventArgs e)
    {
        // DPI is read once at load time and reused by later layout passes.
        _dpiScaleY = VisualTreeHelper.GetDpi(this).DpiScaleY;
        
        try
        {
            var webViewInjectionResult = await WebViewInjection;
            var webViewInfo = webViewInjectionResult.WebViewInfo; 
            // Sets the child from the completed result, even though the injection callback may
            // already have placed it.
            Container.Child = webViewInfo.WebView;
            // Subscriptions are made before Navigate so that NavigationStarting sees the first
            // navigation and records its id.
            SetWebViewSubscriptions(webViewInjectionResult);    
            if (webViewInfo.CanNavigate)
            {
                // It's imperative to navigate only when the CanNavigate flag is set.
                webViewInfo.WebView.CoreWebView2.Navigate(UriProvider.WebOnboardingLocation.ToString());
            }
        }
        catch (Exception exception)
        {
            _logger.Warn(exception, "WebOnboarding. Error. Initialization error");
            RaiseWebView2Error(WebView2ErrorType.InitializationError);
        }
    }

    /// <summary>
    /// Unloading also disposes, so the view is released whether the control leaves the tree or the
    /// window closes first.
    /// </summary>
    private void Container_Unloaded(object sender, RoutedEventArgs e) => Dispose();

    private void Container_OnLayoutUpdated(object sender, EventArgs e)
    {
        // The HwndSource is looked up once, on the first layout pass where a visual parent exists.
        if (_hwndSource is null && VisualParent is not null)
        {
            _hwndSource = PresentationSource.FromVisual((Visual)VisualParent) as HwndSource;
        }

        if (IsLoaded && IsVisible)
        {
            var top = (int)PointToScreen(new Point(0, 0)).Y;
            // Example: ActualHeight 600 with DpiScaleY 1.5 gives 400; the int casts truncate
            // toward zero.
            var heightInScreenCoordinates = (int)(ActualHeight / _dpiScaleY);

            if (top != _top || heightInScreenCoordinates != _heightInScreenCoordinates)
            {
                _top = top;
                _heightInScreenCoordinates = heightInScreenCoordinates;
            }
        }
    }

    private void OnNavigationStarting(object sender, CoreWebView2NavigationStartingEventArgs e)
    {
        // A URI string that cannot be parsed cancels the navigation without opening a browser.
        if (!Uri.TryCreate(e.Uri, UriKind.RelativeOrAbsolute, out var navigationUri))
        {
            e.Cancel = true;
            return;
        }

        // Anything not matching the onboarding location is kept out of the embedded view and
        // handed to OpenBrowserCommand. If no command is bound, nothing opens.
        if (IsExternalLink(navigationUri))
        {
            e.Cancel = true;
            OpenBrowserCommand?.Execute(e.Uri);
            return;
        }

        // A redirect keeps the NavigationId of its original navigation, so only the initial
        // request sets the id.
        if (!e.IsRedirected)
        {
            _webOnboardingLocationNavigationId = e.NavigationId;
        }
        
        // Compares user info, host, path, query and port case-insensitively, and ignores scheme
        // and fragment. Example: the location with "#step2" added counts as internal, while the
        // location with "?step=2" added differs in query and counts as external. StrongPort fills
        // in the scheme's default port, so an explicit :443 on an https URI still matches.
        bool IsExternalLink(Uri navigationUri) => 
            Uri.Compare(navigationUri, UriProvider.WebOnboardingLocation, UriComponents.UserInfo |
                                                                          UriComponents.Host |
                                                                          UriComponents.Path |
                                                                          UriComponents.Query |
                                                                          UriComponents.StrongPort,
                UriFormat.SafeUnescaped,
                StringComparison.OrdinalIgnoreCase) != 0;
    }

    /// <summary>
    /// This is async void, so every exception is caught here; a cancelled injection task ends up as
    /// InitializationError.
    /// </summary>
    private async void OnNavigationCompleted(object sender, CoreWebView2NavigationCompletedEventArgs e)
    {
        try
        {
            // Only a failed load of the recorded onboarding navigation is an error. Failures of
            // other navigations fall through to focusing the view.
            if (_webOnboardingLocationNavigationId != 0 &&
                _webOnboardingLocationNavigationId == e.NavigationId &&
                !e.IsSuccess)
            {
                // The anonymous object gives the logger a named WebErrorStatus field.
                var webError = new { e.WebErrorStatus };
                _logger.Warn("WebOnboarding. Warn. Loading fail", webError);
                RaiseWebView2Error(WebView2ErrorType.LocationLoadError);
                return;
            }

            var webviewInjectionResult = await WebViewInjection;
            webviewInjectionResult.WebViewInfo.WebView.Focus();
        }
        catch (Exception exception)
        {
            _logger.Warn(exception, "WebOnboarding. Error. Initialization error");
            RaiseWebView2Error(WebView2ErrorType.InitializationError);
        }
    }

    private void OnWebMessageReceived(object sender, CoreWebView2WebMessageReceivedEventArgs eventArgs)
    {
        // WebMessageAsJson is the page's message as JSON text, and it is passed to the
        // communicator unchanged.
        var webMessageAsJson = eventArgs.WebMessageAsJson;
        Communicator.Send(webMessageAsJson);
    }
    
    /// <summary>
    /// CoreWebView2 must be used on the UI thread that created it, so posting is marshaled through
    /// the Dispatcher whichever thread raises Receive. Invoke returns once SendMessage first
    /// awaits, and any posting failure is only logged inside SendMessage.
    /// </summary>
    private void OnNetMessageReceived(string message) =>
        Dispatcher.Invoke(async () => await SendMessage(message));

    private void OnNewWindowRequested(object sender, CoreWebView2NewWindowRequestedEventArgs e)
    {
        // Setting Handled stops WebView2 from opening its own popup window; the URI goes to
        // OpenBrowserCommand instead.
        e.Handled = true;
        OpenBrowserCommand?.Execute(e.Uri);
    }

    private void OnProcessFailed(object sender, CoreWebView2ProcessFailedEventArgs e)
    {
        _logger.Warn($"WebOnboarding. Error. Process failed. Reason: {e.Reason}; ProcessFailedKind: {e.ProcessFailedKind}");
        // Disposes before raising the error, so handlers run after subscriptions are removed and
        // the view is released.
        Dispose();
        RaiseWebView2Error(WebView2ErrorType.ProcessFailedError);
    }

    private async Task SendMessage(string message)
    {
        try
        {
            // Waits for injection, so a message sent early is posted once the view exists. If
            // injection was cancelled, the message is dropped and the failure is logged.
            var webViewInfo = await WebViewInjection;
            webViewInfo.WebViewInfo.WebView.CoreWebView2.PostWebMessageAsJson(message);
        }
        catch (Exception e)
        {
            _logger.Warn(e, "WebOnboarding. Error. SendMessage. Failed.");
        }
    }

    private void SetWebViewSubscriptions(WebViewSucceededInjectionResult webViewInjectionResult)
    {
        var webView = webViewInjectionResult.WebViewInfo.WebView;
        webView.CoreWebView2.ProcessFailed += OnProcessFailed;
        webView.DefaultBackgroundColor = System.Drawing.Color.Transparent;
        webView.CoreWebView2.Settings.AreDefaultContextMenusEnabled = false;
        webView.CoreWebView2.NavigationStarting += OnNavigationStarting;
        webView.CoreWebView2.NavigationCompleted += OnNavigationCompleted;
        webView.CoreWebView2.WebMessageReceived += OnWebMessageReceived;
        webView.CoreWebView2.NewWindowRequested += OnNewWindowRequested;
        Communicator.Receive += OnNetMessageReceived;

        // Teardown is collected in three parts: communicator unsubscription, CoreWebView2 handler
        // removal, and release of the view.
        _disposables = new DisposeBag()
            .Add(
                Disposable.Create(() =>
                {
                    Communicator.Receive -= OnNetMessageReceived;
                }),
                Disposable.Create(() =>
                {
                    // Reading CoreWebView2 can throw once the view is gone, so removal failures
                    // are logged rather than thrown out of Dispose.
                    try
                    {
                        webView.CoreWebView2.NavigationStarting -= OnNavigationStarting;
                        webView.CoreWebView2.NavigationCompleted -= OnNavigationCompleted;
                        webView.CoreWebView2.WebMessageReceived -= OnWebMessageReceived;
                        webView.CoreWebView2.NewWindowRequested -= OnNewWindowRequested;
                        webView.CoreWebView2.ProcessFailed -= OnProcessFailed;
                    }
                    catch (Exception e)
                    {
                        _logger.Warn(e, "WebOnboarding. Error. Unsubscribing CoreWebView2. Failed.");
                    }
                }),
                Disposable.Create(() =>
                {
                    // Release goes through Dispatcher.Invoke so that it runs on the UI thread even
                    // when Dispose is called from another thread.
                    Dispatcher.Invoke(() =>
                    {
                        try
                        {
                            webViewInjectionResult.Release();
                        }
                        catch (Exception e)
                        {
                            _logger.Warn(e, "WebOnboarding. Error. Disposing WebView2. Failed.");
                        }
                    });
                })
            );
    }

    /// <summary>
    /// Raised with the container as sender; the hosting window re-raises it as its own event.
    /// </summary>
    private void RaiseWebView2Error(WebView2ErrorType errorType) => WebView2Error?.Invoke(this, errorType);
}
