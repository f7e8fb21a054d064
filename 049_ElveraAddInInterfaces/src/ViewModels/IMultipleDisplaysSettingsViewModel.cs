using System.Collections.Generic;
using System.ComponentModel;

namespace Elvera.AddIn.Interfaces.ViewModels
{
    public interface IMultipleDisplaysSettingsViewModel : IViewModel, INotifyPropertyChanged, ReactiveUI.INotifyPropertyChanging
    {
        MultipleDisplayOption CurrentOption { get; set; }
        IList<MultipleDisplayOption> Options { get; }
        string ApplicationName { get; }
        bool IsMultipleDisplaySettingsVisible { get; }
    }

    /// <summary>
    /// Aliases share the values 0 and 1, so ToString or Enum.GetName may return any of the names
    /// for a value; compare values, not names.
    /// </summary>
    public enum MultipleDisplayOption
    {
        OptimizeForCompatibility = 0,
        OptimizeForBestAppearence = 1,
        // The names the settings use: Office's RenderForMonitorDpi value, 1 to render for each
        // monitor's DPI (best appearance), 0 not to adjust (compatibility).
        DoNotAdjustForHighDpiDisplays = OptimizeForCompatibility,
        Automatically = OptimizeForBestAppearence,
        RenderForMonitorDpi = OptimizeForBestAppearence
    }
}
