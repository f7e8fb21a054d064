/*
 * Code-behind for the native onboarding window. It gives its view model a callback that brings the
 * window to the foreground through the Win32 SetForegroundWindow call.
 */
using System.Windows;
using Elvera.Desktop.UI.Onboarding.ViewModels;
using Elvera.UI.Classic.Common.Utils;
using PInvoke;

namespace Elvera.Desktop.UI.Onboarding
{
  /// <summary>
  /// Interaction logic for OnboardingWindow.xaml
  /// </summary>
  public partial class OnboardingWindow : Window
  {
    public OnboardingWindow(OnboardingViewModel viewModel)
    {
      // This is subscribed before DataContext is set, so the constructor's own assignment already
      // wires TrySetForegroundWindow.
      DataContextChanged += OnDataContextChanged;
      
      DataContext = viewModel;
      InitializeComponent();
    }

    protected void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
      if (e.NewValue is OnboardingViewModel viewModel)
      {
        viewModel.TrySetForegroundWindow += TrySetAsForegroundWindow;
      }
    }

    bool TrySetAsForegroundWindow()
    {
      return User32.SetForegroundWindow(this.GetNativeHandle());
    }
  }
}
