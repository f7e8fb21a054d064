namespace Elvera.UI.Classic.Premium
{
    /// <summary>
    /// Where the assistant offers the upgrade; the inline free-premium case has its own card.
    /// </summary>
    public enum AssistantUpgradeCardType
    {
        Default,
        InlineFreePremiumUpgrade,
        InlinePopup
    }
}
