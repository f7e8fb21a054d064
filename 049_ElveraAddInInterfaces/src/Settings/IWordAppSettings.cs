namespace Elvera.AddIn.Interfaces.Settings
{
    /// <summary>Word's own options that the add-in reads and sets.</summary>
    public interface IWordAppSettings : IHostSpecificAppSettings
    {
    }
}
