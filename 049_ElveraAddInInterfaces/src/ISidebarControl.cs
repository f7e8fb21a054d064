/*
 * Sidebar host exposing root, trial and paid view models, its dimensions, and itself as a WPF
 * UIElement.
 */
namespace Elvera.AddIn.Interfaces {
  public interface ISidebarControl : ISidebarDimensions {
    IRootViewModel RootViewModel { get; }
    ITrialModeViewModel TrialModeViewModel { get; }
    IPaidModeViewModel PaidModeViewModel { get; }
    System.Windows.UIElement AsUIElement { get; }
  }
}
