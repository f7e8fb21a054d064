namespace Elvera.Branding
{
    /// <summary>
    /// The brands the product runs as; the AI writing features are named differently under Fluency.
    /// </summary>
    public enum BrandIdentity
    {
        Elvera,
        Fluency
    }
}
