namespace Elvera.Branding
{
    /// <summary>
    /// The names the product shows itself under, which depend on the brand it runs as.
    /// </summary>
    public interface IBrand
    {
        BrandIdentity Identity { get; }

        string ProductName { get; }

        string CompanyName { get; }
    }
}
