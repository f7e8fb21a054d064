/*
 * Keeps one mini hub window and reuses it while it is open, running every window operation through
 * the injected dispatcher. ShowPresenter creates, shows and raises the window on first use, and
 * only raises it after that. The window's Closed event clears the stored reference, so the next
 * ShowPresenter builds a new window.
 */
using Elvera.Desktop.UI.Onboarding.ViewModels;
using Elvera.Utils.Dispatching;

namespace Elvera.Desktop.UI.Onboarding
{
  /// <summary>
  /// Allow showing MiniHubWindow
  /// </summary>
  public class MiniHubWindowPresenter : IMiniHubPresenter
  {
    private readonly IDispatcher _dispatcher;

    private MiniHubWindow? _miniHubWindow;

    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="dispatcher">The dispatcher.</param>
    public MiniHubWindowPresenter(IDispatcher dispatcher)
    {
      _dispatcher = dispatcher;
    }

    /// <summary>
    /// Show presenter.
    /// </summary>
    /// <param name="dataContext">Data context.</param>
    public void ShowPresenter(MiniHubViewModel dataContext)
    {
      _dispatcher.InvokeAsync(() =>
        {
          if (_miniHubWindow == null)
          {
            _miniHubWindow = new MiniHubWindow(dataContext);
            _miniHubWindow.Closed += WindowOnClosed;
            _miniHubWindow.Show();
            _miniHubWindow.ActivateWithHack();
          }
          else
          {
            // The dataContext passed to this call is not applied here, so the existing window
            // keeps its original view model.
            _miniHubWindow.ActivateWithHack();
          }
        }
      );
    }

    /// <summary>
    /// Activate window if it is visible
    /// </summary>
    public void ActivateIfVisible()
    {
      // The outer null check skips queuing when there is no window; the inner ?. covers a window
      // that closes before the queued action runs.
      if (_miniHubWindow != null)
      {
        _ = _dispatcher.InvokeAsync(() =>
          {
            _miniHubWindow?.ActivateWithHack();
          }
        );
      }
    }

    /// <summary>
    /// Hide presenter.
    /// </summary>
    public void HidePresenter()
    {
      if (_miniHubWindow != null)
      {
        _ = _dispatcher.InvokeAsync(() =>
          {
            _miniHubWindow?.Close();
          }
        );
      }
    }

    private void WindowOnClosed(object? sender, System.EventArgs e)
    {
      _miniHubWindow!.Closed -= WindowOnClosed;
      _miniHubWindow = null;
    }
  }
}
