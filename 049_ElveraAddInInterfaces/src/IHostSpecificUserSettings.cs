/*
 * Per-host user settings with change notification. They cover default and user enablement of
 * checking, task pane settings, two RegistryCheckingSettings values, whether the last shutdown
 * succeeded, background checking and the multiple-displays prompt.
 */
namespace Elvera.AddIn.Interfaces
{
    using System.ComponentModel;

    public interface IHostSpecificUserSettings : INotifyPropertyChanged
    {
        bool EnableElveraByDefault { get; set; }
        bool IsCheckingEnabledByUser { get; set; }

        UserTaskPaneSettings TaskPaneSettings { get; set; }

        RegistryCheckingSettings SpellcheckingSettings { get; set; }
        RegistryCheckingSettings OutcomeSettings { get; set; }
        bool WasSuccessfullyShutdown { get; set; }

        bool AllowBackgroundChecking { get; set; }

        bool ShowMultipleDisplaysSideEffect { get; set; }
    }
}
