/*
 * Update workflow: CheckForUpdates takes failure timestamps with user and environment info,
 * DownloadUpdate targets a local path, and running or probing a silent install both take the
 * installer path with its sha1.
 */
using System;
using System.Threading.Tasks;
using Elvera.Api.Interfaces;

namespace Elvera.AddIn.Interfaces
{
  public interface IUpdateService
  {
    Task<UpdateApiItem> CheckForUpdates(
      DateTime? lastInstallationFailed,
      DateTime? lastLoadingFailed,
      UserInfo userInfo,
      EnvironmentInfo envInfo);

    DownloadUpdateInfo DownloadUpdate(string updateUrl, string localUpdatePath);

    Task<int> RunUpdate(string localInstallerPath, string sha1, bool silent);

    Task<bool> DetectSilentUpdatePossible(string localInstallerPath, string sha1);
  }
}
