using System.Collections.Generic;

namespace Elvera.Desktop.WebView.Logging;

/// <summary>
/// A log line of the web page as it goes to the web view log: its level, message and data, the
/// experiments to log beside it, and its read state.
/// </summary>
public class WebViewLogBundle
{
    public WebViewLogBundle(string level, string message, IDictionary<string, object> data, IDictionary<string, string> experiments, string state)
    {
        Level = level;
        Message = message;
        Data = data;
        Experiments = experiments;
        State = state;
    }

    public string Level { get; }

    public string Message { get; }

    public IDictionary<string, object> Data { get; }

    public IDictionary<string, string> Experiments { get; }

    public string State { get; }
}
