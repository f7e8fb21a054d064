/*
 * A GOS component that also carries an object name.
 */
namespace Elvera.Desktop.WebView.Move.Abstractions
{
  public interface IGOSWellKnownComponent : IGOSComponent
  {
    string ObjectName { get; }
  }
}
