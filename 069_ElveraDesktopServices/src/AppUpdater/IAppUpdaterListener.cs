namespace Elvera.Desktop.Services.AppUpdater;

/// <summary>
/// A party told about the updater's progress.
/// </summary>
public interface IAppUpdaterListener
{
}
