using Elvera.Services.CoreApi.Interfaces;

namespace Elvera.Services.CoreApi.Session
{
    /// <summary>
    /// Factories take settings per call, so each session or connection gets its own configuration.
    /// </summary>
    public interface ICapiSessionProvider
    {
        ICapiSession CreateSession(ICapiSettingsProvider capiSettingsProvider);
    }
    
    public interface ICapiConnectionProvider
    {
        ICapiConnection CreateConnection(ICapiSettingsProvider capiSettingsProvider);
    }
}
