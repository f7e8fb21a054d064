/*
 * GOS logging severities, declared in order from Trace (0) to Error (4).
 */
namespace Elvera.Desktop.WebView.Move.Abstractions
{
  public enum GOSLogLevel
  {
    Trace,
    Debug,
    Info,
    Warn,
    Error,
  }
}
