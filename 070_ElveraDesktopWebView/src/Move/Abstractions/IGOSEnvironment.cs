/*
 * Describes the host client's identity, environment and debug flag, creates named loggers, and
 * opens URLs, marking whether the call starts an upgrade flow.
 */
using System;

namespace Elvera.Desktop.WebView.Move.Abstractions
{
  public interface IGOSEnvironment
  {
    string ClientName { get; }
    string ClientType { get; }
    string ClientVersion { get; }
    string ContainerId { get; }
    string Environment { get; }
    string UserId { get; }
    bool IsDebugMode { get; }

    IGOSLogger MakeLogger(string name);

    void OpenUrl(Uri url, bool isUpgradeFlowInitiator);
  }
}
