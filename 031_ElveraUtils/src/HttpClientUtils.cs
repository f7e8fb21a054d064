using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

using NLog;

namespace Elvera.Utils
{
  /// <summary>
  ///   Utility methods for a <see cref="HttpClient" />
  /// </summary>
  public static class HttpClientUtils
  {
    private static readonly ILogger _logger = LogManager.GetCurrentClassLogger();

    /// <summary>
    ///   Method tries to download the file via a specified link and save it on the disk
    /// </summary>
    /// <param name="downloadLink">Link to download file</param>
    /// <param name="savePath">Full path to save downloaded file (directories will be created)</param>
    /// <returns><see langword="true" /> if downloading process succeeded; otherwise, <see langword="false" />.</returns>
    public static async Task<bool> TryDownloadFileAsync(string downloadLink, string savePath)
    {
      // Any failure, from a bad link to a locked file, is logged and reported as false instead of
      // thrown.
      try
      {
        using (HttpClient client = new HttpClient())
        {
          HttpResponseMessage httpResponse = await client.GetAsync(downloadLink);
          httpResponse.EnsureSuccessStatusCode();

          // Missing parent directories are created before the file is opened.
          Directory.CreateDirectory(Path.GetDirectoryName(savePath) ?? string.Empty);
          // FileMode.Create replaces an existing file at savePath.
          using (FileStream fs = new FileStream(savePath, FileMode.Create))
          {
            // The response body is written only for a success status code.
            await httpResponse.Content.CopyToAsync(fs);
          }

          return true;
        }
      }
      catch (Exception e)
      {
        _logger.Error(e, $"Could not download file from {downloadLink}");
        return false;
      }
    }

    /// <summary>
    ///   Method tries to read content as a string from the specified url
    /// </summary>
    /// <param name="url">Url</param>
    /// <returns>
    ///   Content of the response as a string or an empty string if response is missing or any exception
    ///   occurred
    /// </returns>
    public static async Task<string> GetStringContentAsync(string url)
    {
      // Every failure is logged and turned into an empty string, so callers cannot tell an empty
      // page from an error.
      try
      {
        using (HttpClient client = new HttpClient())
        {
          HttpResponseMessage httpResponse = await client.GetAsync(url);
          if (httpResponse != null)
          {
            return await httpResponse.Content.ReadAsStringAsync();
          }

          return string.Empty;
        }
      }
      catch (Exception e)
      {
        _logger.Error(e, $"Could not read string from {url}");
        return string.Empty;
      }
    }
  }
}
