/*
 * Application-level configuration: log level, service URLs, local folders for data, updates, logs
 * and crash dumps, and behavior switches. SwitchUserLogs is the only method; it takes a flag and
 * returns a bool.
 */
using Elvera.Logging;
using System;

namespace Elvera.AddIn.Interfaces
{
  public interface IAppSettings
  {
    LogLevel LogLevel { get; }

    string CapiUrl { get; }

    string FunnelUrl { get; }

    string SignupUrl { get; }

    Uri RedirectUrl { get; }

    Uri EmotionIconsUrl { get; }

    Uri OAuthSigninUrl { get; }

    string CookieDomain { get; }

    string ResetPasswordUrl { get; }

    string AppDataPath { get; }

    string UpdatesPath { get; }

    string LogsPath { get; }

    string CrashDumpPath { get; }

    bool FailFast { get; }

    bool SuppressSilentUpdates { get; }

    bool SwitchUserLogs(bool enable);

    bool EnableLogs { get; }

    UnderlineEngineAppSettings EnableUnderlineEngine { get; }
  }
}
