/*
 * Logs a message with a level and extra data; the caller-location arguments are optional.
 */
namespace Elvera.Desktop.WebView.Move.Abstractions
{
  public interface IGOSLogger
  {
    void Log(GOSLogLevel level, string message, object extra, string file = "", uint line = 0, string function = "");
  }
}
