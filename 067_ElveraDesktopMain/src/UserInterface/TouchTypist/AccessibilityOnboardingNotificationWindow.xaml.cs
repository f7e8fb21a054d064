/*
 * Shows an onboarding notification window that a supplied strategy activates once its content
 * first renders, and that closes itself when it loses activation. Its native handle is created
 * during construction so it can be flagged to skip refocus.
 */
using System;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Interop;
using Elvera.UI.Classic.AccessibilityNotification;
using Elvera.Utils;
using System.Windows.Controls;
using Elvera.UI.Common.NativeMenu;
using Elvera.UI.Common.Utils;
using Elvera.Env.PInvoke;

namespace Elvera.Desktop.Main.UserInterface.TouchTypist;

public partial class AccessibilityOnboardingNotificationWindow : Window
{
    private readonly IDialogActivationStrategy _dialogActivationStrategy;

    public AccessibilityOnboardingNotificationWindow(IDialogActivationStrategy dialogActivationStrategy)
    {
        InitializeComponent();
        _dialogActivationStrategy = dialogActivationStrategy;

        // EnsureHandle creates the native window without showing it, so the interop call below has
        // a handle to flag.
        var windowHandle = new WindowInteropHelper(this).EnsureHandle();
        LlamaCoreInteropStatic.SetShouldSkipRefocus(windowHandle, true);

        ContentRendered += OnContentRendered;
    }

    protected override AutomationPeer OnCreateAutomationPeer()
    {
        return new FixedWindowAutomationPeer(this);
    }

    private void Window_Deactivated(object sender, EventArgs e)
    {
        // Closing is queued on the dispatcher rather than done inside the deactivation handler,
        // and IsLoaded is checked again when it runs.
        Dispatcher.BeginInvoke(() =>
        {
            if (IsLoaded) Close();
        });
    }

    private void OnContentRendered(object? sender, EventArgs e) =>
        _dialogActivationStrategy.Activate(this);
}
