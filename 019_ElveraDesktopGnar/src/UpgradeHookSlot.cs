namespace Elvera.Desktop.Gnar
{
    /// <summary>
    /// The slot of an upgrade hook, as its metrics label it.
    /// </summary>
    public enum UpgradeHookSlot
    {
        AdvancedIssuesUpgradeHookLongForm,
        AdvancedIssuesUpgradeHookShortForm,
        OnboardingAdvancedTab,
        OnboardingComprehensiveTab,
        PremiumPreviewUpgradePopup
    }
}
