namespace Elvera.Desktop.Gnar
{
    /// <summary>
    /// The banner a premium button stood on.
    /// </summary>
    public enum GetPremiumBannerType
    {
        None,
        Cheetah
    }
}
