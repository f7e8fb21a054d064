namespace Elvera.Services.Premium
{
    /// <summary>
    /// Where the user started an upgrade.
    /// </summary>
    public enum PremiumUpgradeSource
    {
        Assistant,
        AssistantPopup,
        InlineFreePremium,
        OnboardingNextFlow,
        OnboardingWelcome,
        Website
    }
}
