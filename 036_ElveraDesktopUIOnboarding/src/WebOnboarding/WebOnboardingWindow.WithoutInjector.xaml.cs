/*
 * Code-behind for the web onboarding window, which hosts a WebView2 container control. It forwards
 * the control's WebView2 errors as its own event and disposes the control when closing starts.
 * Once closed, it removes all its handlers, and the left mouse button drags the window.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using Elvera.Desktop.UI.Onboarding.ViewModels;
using Elvera.Desktop.UI.Onboarding.WebOnboarding.Interfaces;

namespace Elvera.Desktop.UI.Onboarding.WebOnboarding
{
  /// <summary>
  /// Interaction logic for WebOnboardingWindow.xaml
  /// </summary>
  public partial class WebOnboardingWindow : Window
  {
    public event EventHandler<WebView2ErrorType>? WebViewContainerWebView2Error;

    public WebOnboardingWindow(WebOnboardingViewModel viewModel)
    {
      MouseDown += OnMouseDown;
      Closed += OnClosed;
      Closing += OnClosing;
      
      DataContext = viewModel;
      InitializeComponent();

      // This runs after InitializeComponent because the named control exists only once the XAML is
      // loaded.
      WebViewContainerControl.WebView2Error += OnWebViewContainerWebView2Error;
    }
    /// <summary>
    /// Activate window
    /// </summary>
    public void ActivateWithHack()
    {
      this.Activate();
      this.Topmost = true;
      this.Topmost = false;
    }

    private void OnClosing(object? sender, CancelEventArgs e)
    {
      // Closing fires before Closed, so the container control is disposed before the window is
      // torn down.
      WebViewContainerControl.Dispose();
    }

    private void OnClosed(object? sender, EventArgs e)
    {
      Closing -= OnClosing;
      MouseDown -= OnMouseDown;
      Closed -= OnClosed;
      WebViewContainerControl.WebView2Error -= OnWebViewContainerWebView2Error;
    }

    private void OnMouseDown(object sender, MouseButtonEventArgs e)
    {
      if (e.ChangedButton == MouseButton.Left)
      {
        // DragMove is valid only while the left button is down, hence the button check.
        DragMove();
      }
    }

    private void OnWebViewContainerWebView2Error(object? sender, WebView2ErrorType errorType)
    {
      WebViewContainerWebView2Error?.Invoke(this, errorType);
    }

    private void CloseButton_OnClick(object sender, RoutedEventArgs e)
    {
      Close();
    }
  }
}
