namespace Elvera.Desktop.Core.Onboarding
{
    /// <summary>
    /// What follows the onboarding: the finish page of the native or web flow, or the upgrade.
    /// </summary>
    public enum NextFlowType
    {
        Native,
        Web,
        PremiumUpgrade
    }
}
