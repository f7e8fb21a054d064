namespace Elvera.AddIn.Interfaces
{
    /// <summary>The user's settings for the add-in in Outlook.</summary>
    public interface IOutlookUserSettings : IHostSpecificUserSettings
    {
    }
}
