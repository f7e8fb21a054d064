namespace Elvera.Desktop.Gnar
{
    /// <summary>
    /// Where a "get premium" button is shown.
    /// </summary>
    public enum GetPremiumPlacement
    {
        AdvancedIssues,
        Onboarding,
        PreviewsPopup,
        Revision,
        VBarsMonetizationHook
    }
}
