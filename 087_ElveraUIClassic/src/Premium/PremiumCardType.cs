namespace Elvera.UI.Classic.Premium
{
    /// <summary>
    /// Which upgrade card is shown; reported with the upgrade click.
    /// </summary>
    public enum PremiumCardType
    {
        Unified,
        InlineFreePremium,
        InlineBlurToneGcd,
        CustomAlert
    }
}
