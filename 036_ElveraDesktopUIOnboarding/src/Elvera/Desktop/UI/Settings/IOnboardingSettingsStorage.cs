namespace Elvera.Desktop.UI.Settings
{
    /// <summary>
    /// The stored onboarding settings; IOnboardingSettingsProvider names the ones its callers read.
    /// </summary>
    public interface IOnboardingSettingsStorage
    {
    }
}
