namespace Elvera.AddIn.Interfaces.Settings
{
    /// <summary>Outlook's own options that the add-in reads and sets.</summary>
    public interface IOutlookAppSettings : IHostSpecificAppSettings
    {
    }
}
