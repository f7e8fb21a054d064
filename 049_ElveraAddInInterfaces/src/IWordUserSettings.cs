namespace Elvera.AddIn.Interfaces
{
    /// <summary>The user's settings for the add-in in Word.</summary>
    public interface IWordUserSettings : IHostSpecificUserSettings
    {
    }
}
