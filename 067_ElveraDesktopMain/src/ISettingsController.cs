namespace Elvera.Desktop.Main
{
    /// <summary>
    /// TODO
    /// </summary>
    public interface ISettingsController
    {
    }
}
