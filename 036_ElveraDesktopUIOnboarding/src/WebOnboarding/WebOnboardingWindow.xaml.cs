/*
 * Hosts the onboarding WebViewContainer in a window that can be dragged by a left press anywhere
 * not otherwise handled. It re-raises the container's WebView2 errors as its own event, with the
 * window as sender. Closing disposes the container, and Closed detaches every handler the
 * constructor attached.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Input;
using Elvera.Common.Parallel.Tasks;
using Elvera.Desktop.UI.Onboarding.ViewModels;
using Elvera.Desktop.WebView.Initialization;
using Elvera.Desktop.WebView.Interfaces;
using Elvera.UI.Common.Utils;

namespace Elvera.Desktop.UI.Onboarding.WebOnboarding;

public partial class WebOnboardingWindow
{
    public event EventHandler<WebView2ErrorType> WebViewContainerWebView2Error;
    
    public WebOnboardingWindow(WebOnboardingViewModel viewModel, IWebViewInjector webViewInjector)
    {
        MouseDown += OnMouseDown;
        Closed += OnClosed;
        Closing += OnClosing;
        
        DataContext = viewModel;
        InitializeComponent();
        // Injection runs unawaited, so its failures are reported through WebView2Error and are not
        // thrown here; the handler is attached first, as a failure can be raised before the first await.
        WebViewContainerControl.WebView2Error += OnWebViewContainerWebView2Error;
        WebViewContainerControl.InitializeWebView(webViewInjector).DontAwait();
    }
    
    /// <summary>
    /// Setting Topmost to true and then false lifts the activated window above others without
    /// leaving it permanently on top.
    /// </summary>
    public void ActivateWithHack()
    {
        Activate();
        Topmost = true;
        Topmost = false;
    }

    protected override AutomationPeer OnCreateAutomationPeer() => new FixedWindowAutomationPeer(this);

    /// <summary>
    /// Disposing on Closing releases the WebView2 and its subscriptions while the window still
    /// exists.
    /// </summary>
    private void OnClosing(object sender, CancelEventArgs e) =>
        WebViewContainerControl.Dispose();

    private void OnClosed(object sender, EventArgs e)
    {
        Closing -= OnClosing;
        MouseDown -= OnMouseDown;
        Closed -= OnClosed;
        WebViewContainerControl.WebView2Error -= OnWebViewContainerWebView2Error;
    }

    private void OnMouseDown(object sender, MouseButtonEventArgs e)
    {
        // DragMove only works while the left button is down, so both the button and its pressed
        // state are checked.
        if (e.ChangedButton.Equals(MouseButton.Left) &&
            e.ButtonState.Equals(MouseButtonState.Pressed))
        {
            DragMove();
        }
    }

    /// <summary>
    /// Re-raised with this window as sender, so listeners do not need to reach the inner container.
    /// </summary>
    private void OnWebViewContainerWebView2Error(object sender, WebView2ErrorType errorType)
    {
        WebViewContainerWebView2Error?.Invoke(this, errorType);
    }

    private void CloseButton_OnClick(object sender, RoutedEventArgs e) => Close();
}
