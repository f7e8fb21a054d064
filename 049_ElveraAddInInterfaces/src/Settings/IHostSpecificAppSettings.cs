using Elvera.AddIn.Interfaces.ViewModels;

namespace Elvera.AddIn.Interfaces.Settings
{
    /// <summary>
    /// Settings, which are host-specific.
    /// </summary>
    public interface IHostSpecificAppSettings
    {
        /// <summary>
        /// Settable; the aliases of MultipleDisplayOption share just two underlying values.
        /// </summary>
        MultipleDisplayOption MultipleDisplaySettings { get; set; }
    }
}
