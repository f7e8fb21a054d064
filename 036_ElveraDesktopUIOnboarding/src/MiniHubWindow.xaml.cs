/*
 * Code-behind for the mini hub window. It takes its view model as data context and moves with the
 * mouse while the left button drags it. Its button click handler closes it, and once closed it
 * removes its own mouse and close handlers.
 */
using System;
using System.Windows;
using System.Windows.Input;
using Elvera.Desktop.UI.Onboarding.ViewModels;


namespace Elvera.Desktop.UI.Onboarding
{
  /// <summary>
  /// Interaction logic for MiniHubWindow.xaml
  /// </summary>
  public partial class MiniHubWindow : Window
  {
    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="dataContext">Data context.</param>
    public MiniHubWindow(MiniHubViewModel dataContext)
    {
      MouseDown += OnMouseDown;
      Closed += OnClosed;
      DataContext = dataContext;
      InitializeComponent();
    }

    /// <summary>
    /// Activate window
    /// </summary>
    public void ActivateWithHack()
    {
      this.Activate();
      // After Activate, setting Topmost to true and then false lifts the window above other
      // windows, then returns it to normal stacking.
      this.Topmost = true;
      this.Topmost = false;
    }

    private void OnClosed(object sender, EventArgs e)
    {
      MouseDown -= OnMouseDown;
      Closed -= OnClosed;
    }

    private void OnMouseDown(object sender, MouseButtonEventArgs e)
    {
      if (e.ChangedButton == MouseButton.Left)
      {
        DragMove();
      }
    }

    private void ButtonBase_OnClick(object sender, RoutedEventArgs e)
    {
      Close();
    }
  }
}
