/*
 * Turns a running process's executable into a 14×14 PNG data URL of its icon, or null when no icon
 * is found or any step throws. ExtractApplicationIconAsDataUrl gets a native icon handle from
 * ExtractApplicationIcon, which tries the shell first and then the executable itself. It copies
 * that handle into a managed bitmap, scales it, and passes it to ConvertBitmapToDataUrl.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using Elvera.Common.Logging;
using Elvera.Env.PInvoke;
using Elvera.Utils;

namespace Elvera.Desktop.Services.ApplicationContextExtraction
{
  public class ApplicationIconExtractor : IApplicationIconExtractor
  {
    private static readonly ILogger _logger = LoggingManager.GetLogger<ApplicationIconExtractor>();
    private readonly IWinApi _winApi;

    public ApplicationIconExtractor(IWinApi winApi)
    {
      _winApi = winApi;
    }

    public string ExtractApplicationIconAsDataUrl(IRunningProcessInfo runningProcessInfo)
    {
      try
      {
        _logger.Debug($"Attempting to extract icon for process: {runningProcessInfo.ExecutableName}, Path: {runningProcessInfo.ExecutableFullPath}");

        var iconHandle = ExtractApplicationIcon(runningProcessInfo);
        if (iconHandle == IntPtr.Zero)
        {
          _logger.Debug($"No icon handle found for process {runningProcessInfo.ExecutableName}");
          return null;
        }

        _logger.Debug($"Successfully extracted icon handle for process {runningProcessInfo.ExecutableName}");

        try
        {
          using (var icon = Icon.FromHandle(iconHandle))
          using (var bitmap = icon.ToBitmap())
          using (var resizedBitmap = new Bitmap(bitmap, new Size(14, 14)))
          {
            return ConvertBitmapToDataUrl(resizedBitmap);
          }
        }
        finally
        {
          // Runs after the using block has disposed the Icon wrapper, so the native handle is
          // released even when conversion throws.
          _winApi.DestroyIcon(iconHandle);
        }
      }
      catch (Exception ex)
      {
        _logger.Debug($"Failed to extract icon for process {runningProcessInfo.ExecutableName}: {ex.Message}");
        return null;
      }
    }

    private IntPtr ExtractApplicationIcon(IRunningProcessInfo runningProcessInfo)
    {
      try
      {
        var shFileInfo = new WinApi.SHFILEINFO();
        const uint shgfiIcon = 0x000000100;
        const uint shgfiSmallIcon = 0x000000001;

        // A null full path falls back to the bare executable name; an empty path is passed through
        // unchanged.
        var filePath = runningProcessInfo.ExecutableFullPath ?? runningProcessInfo.ExecutableName;

        // The flags ask the shell to place a small-icon handle in shFileInfo.hIcon.
        var result = _winApi.SHGetFileInfo(filePath, 0, ref shFileInfo,
          (uint)Marshal.SizeOf(shFileInfo), shgfiIcon | shgfiSmallIcon);

        if (result != IntPtr.Zero && shFileInfo.hIcon != IntPtr.Zero)
        {
          return shFileInfo.hIcon;
        }

        // The fallback reads icon index 0 straight from the executable, and only when a full path
        // is known.
        if (!string.IsNullOrEmpty(runningProcessInfo.ExecutableFullPath))
        {
          var iconFromExe = _winApi.ExtractIcon(IntPtr.Zero, runningProcessInfo.ExecutableFullPath, 0);
          // ExtractIcon returns 1 for a file that is not an executable, so 1 counts as no icon,
          // like zero.
          if (iconFromExe != IntPtr.Zero && iconFromExe != new IntPtr(1))
          {
            return iconFromExe;
          }
        }

        return IntPtr.Zero;
      }
      catch (Exception ex)
      {
        _logger.Debug($"Exception during icon extraction: {ex.Message}");
        return IntPtr.Zero;
      }
    }

    private string ConvertBitmapToDataUrl(Bitmap bitmap)
    {
      using (var memoryStream = new MemoryStream())
      {
        bitmap.Save(memoryStream, ImageFormat.Png);
        var base64String = Convert.ToBase64String(memoryStream.ToArray());
        return $"data:image/png;base64,{base64String}";
      }
    }
  }
}
