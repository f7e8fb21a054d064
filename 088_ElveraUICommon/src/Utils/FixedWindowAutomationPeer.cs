using System.Windows;
using System.Windows.Automation.Peers;

namespace Elvera.UI.Common.Utils
{
  /// <summary>
  /// The automation peer the app's windows hand to assistive technology.
  /// </summary>
  public class FixedWindowAutomationPeer : WindowAutomationPeer
  {
    public FixedWindowAutomationPeer(Window owner) : base(owner)
    {
    }
  }
}
