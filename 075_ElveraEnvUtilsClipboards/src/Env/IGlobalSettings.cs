namespace Elvera.Env.Storage.Settings
{
    /// <summary>
    /// Settings shared by all the desktop app's users on this machine.
    /// </summary>
    public interface IGlobalSettings
    {
        bool AutocorrectEnabled { get; set; }

        double AutocorrectThresholdValue { get; set; }

        string ConfigFilesDirectory { get; }
    }
}
