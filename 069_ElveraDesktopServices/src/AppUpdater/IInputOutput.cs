using System.IO;

namespace Elvera.Desktop.Services.AppUpdater;

/// <summary>
/// The file, process and exit calls of the slim updater.
/// </summary>
public interface IInputOutput
{
    bool FileExists(string fileName);

    void CreateDownloadDirectory(string installerDownloadPath);

    void Exit(int code);

    bool StartProcess(string filename, string arguments);

    Stream CreateFileStream(string filePath);
}
