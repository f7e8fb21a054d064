namespace Elvera.Desktop.Gnar
{
    /// <summary>
    /// The upgrade hook a premium button belongs to, as its metrics label it.
    /// </summary>
    public enum UpgradeHookName
    {
        AdvancedIssuesUpgradeHook,
        Onboarding,
        PremiumPreviewUpgradePopup
    }
}
