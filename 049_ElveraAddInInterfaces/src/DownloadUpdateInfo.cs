/*
 * Tracks an update download: a task that completes with the local file path and an observable
 * stream of progress values.
 */
using System;
using System.Threading.Tasks;

namespace Elvera.AddIn.Interfaces
{
  public class DownloadUpdateInfo
  {
    public readonly Task<string> LocalDownloadPath;
    public readonly IObservable<double> PercentDownloaded;

    public DownloadUpdateInfo(
      Task<string> localDownloadPath,
      IObservable<double> percentDownloaded)
    {
      this.LocalDownloadPath = localDownloadPath;
      this.PercentDownloaded = percentDownloaded;
    }
  }
}
